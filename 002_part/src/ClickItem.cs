/*
 * A timed click target. Updata changes its sprite as its lifetime passes and clears isShow when
 * that lifetime runs out, while ClickDestroy plays a grow-and-fade before removal.
 */
using UnityEngine;
using System.Collections;


	public class ClickItem : MonoBehaviour 
{
	public float startTime;
	public float lifeTime;
	private string spriteName;
	public Vector3 position;
	public float clickDistance;
	public int id;
	public bool isShow = true;
	
	public void Hide()
	{			
		Debug.Log("this one is destroy  "+startTime);
		Destroy(this.gameObject);
	}
	
	public void ClickDestroy()
	{
		StartCoroutine(HidenAfterTween());
	}
	
	IEnumerator HidenAfterTween()
    {
		Vector3 scale = transform.localScale * 1.5f;
		TweenScale.Begin(this.gameObject, 0.2f, scale);
		TweenAlpha.Begin(this.gameObject, 0.2f, 0);
		yield return new WaitForSeconds(0.2f);
		Destroy(this);
    }
	
	public void SetSprite(string spriteName)
	{
		this.GetComponent<UISprite>().spriteName = spriteName;
	}
		
	public void SetPosition(Vector3 setPosition)
	{
		position = setPosition;
		this.transform.localPosition = position;
	}
	
	/// <summary>
	/// startTime must be on the Time.realtimeSinceStartup clock. With lifeTime 3, the sprite
	/// becomes gq_bossdianjihong past 1 s and gq_bossdianjihuang past 2 s, and isShow turns false
	/// past 3 s. Nothing is destroyed here.
	/// </summary>
	public void Updata()
	{
		float dtime = Time.realtimeSinceStartup - startTime;
		if( dtime > lifeTime )
		{
			isShow = false;
		}
		else if(dtime >( lifeTime*2 ) / 3 )
		{
			SetSprite("gq_bossdianjihuang");
		}
		else if(dtime > (lifeTime) / 3 )
		{
			SetSprite("gq_bossdianjihong");
		}
	}
}
