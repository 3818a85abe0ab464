/*
 * Starts loading pet models when the player confirms. OnOkBtnClick shows the loading panel, and if
 * any cached model slot is empty it hides itself and loads every pet prefab. OnPetAtlas then marks
 * the atlas loaded, grants 2500 coins and refreshes an open atlas panel.
 */
using UnityEngine;


public class PetloadModelUI : MonoBehaviour 
{
	public static string Name = "LoadingPetModelPanel";
	
	public bool isShowProcessPanel;

	PetModelManager pmm;
	void OnEnable()
	{
		// The manager is cached here, so OnOkBtnClick relies on an earlier enable.
		pmm=PetModelManager.SharedPetModelManager();
	}
	
	public void OnOkBtnClick()
	{
		MusicManager.instance.PlayDownloadPet();
		for(int i=0;i<pmm.m_PetModels.Length;i++)
		{
			 if(pmm.m_PetModels[i]==null)
			 {
				UIManager.instance.HidePanel(Name);
				UIManager.instance.ShowPanel("LoadingAllPetAssetPanel",500);
				PetModelManager.SharedPetModelManager().InitAllPetPrefabs(OnPetAtlas);
				return;
			 }	
		}
		UIManager.instance.ShowPanel("LoadingAllPetAssetPanel",500);
	}
	
	void OnPetAtlas()
	{
		UIManager.instance.HidePanel("LoadingAllPetAssetPanel");
		PetManager.SharedPetManager().IsPetAtlasLoad=true;
		ItemManager.instance.AddItem(ItemID.coin,2500);        
		UIManager.instance.showAlertTip("恭喜你获得了：\n 2500个金币");
		if(UIManager.instance.GetPanel(PetAtlasUI.Name)!=null)
		{
			UIManager.instance.GetPanel(PetAtlasUI.Name).SendMessage("Refresh",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnClose()
	{
		UIManager.instance.HidePanel(Name);		
	}
}
