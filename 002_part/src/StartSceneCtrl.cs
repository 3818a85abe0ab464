/*
 * Sets up and drives the start scene: the chosen role model stands on the boat, a pet model sits
 * under Pet/PetPosition, and the camera moves between the role, ride and pet views. Start builds
 * the role from LTUIInterface's selected role id and the pet from PetManager's on-boat pet id,
 * then plays a greeting on the role. Models are replaced rather than reused: each rebuild destroys
 * the previous object before fetching a fresh one. Camera moves are either clips played on
 * sceneCamera or a two-second lerp in Update gated by flags that WaitAndStop clears, and the pet
 * views also tween petPositionObj between upPosition and downPosition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StartSceneCtrl : MonoBehaviour
{
    //增加初始摄像机位置
    Vector3 cameraPosition = new Vector3(-13.03f, 3.59f, 10.29f);

    Vector3 ridePosition = new Vector3(-796.6f, -3.59f, -77f);
    Vector3 cameraLookRidePosition = new Vector3(-8.59f, 4.31f, 12.46f);
    public Transform Boat;
    private GameObject curBoat;

    GameObject player1;
    GameObject player2;
    GameObject player3;
    GameObject Pet;
    GameObject Ride;
    public GameObject sceneCamera;
    bool isLookRide;
    bool isLookPet;
    bool isLookXiaoxinFromeRide;
    float beginTime;
    Vector3 petPosition;
    public GameObject petPositionObj;
    public Vector3 upPosition;
    public Vector3 downPosition;
    public TweenPosition petTween;
    public float tweenTime = 0.5f;
    public void Start()
    {
        CreateRoles(LTUIInterface.instance.GetSelectedRoleId());
        // An on-boat pet id of -1 falls back to pet id 0.
        if (PetManager.SharedPetManager().m_OnBoatPetId == -1)
        {
            CreatePet(0);
        }
        else
        {
            CreatePet(PetManager.SharedPetManager().m_OnBoatPetId);
        }

        LTUIInterface.instance.mInf.playHumanHello(player1);
    }

    public void Initialize()
    {
    }

    /// <summary>
    /// Only the role is rebuilt; the pet and camera are left as they are.
    /// </summary>
    public void UpdateBoatAndRoles(int roleIndex)
    {
        CreateRoles(roleIndex);
    }
    void CreateBoat(int roleId = 0)
    {
        Destroy(curBoat);
    }

    void CreateRoles(int roleIndex = 0)
    {
        // Ids of 100 or more map to the same role minus 100, so 104 becomes 4 and is then placed
        // at pos4.
        if (roleIndex >= 100)
        {
            roleIndex -= 100;
        }
        int roleLV = LTUIInterface.instance.GetRoleLevel(roleIndex);
        // Every role stands at pos1 except index 4, which uses pos4.
        Transform roleTrans = Boat.transform.FindChild("pos1");
        // All three player slots are cleared before the new model is made, so repeated calls leave
        // a single role on the boat.
        Destroy(player1);
        Destroy(player2);
        Destroy(player3);

        if (4 == roleIndex)
        {
            roleTrans = Boat.transform.FindChild("pos4");
        }

        player1 = RoleManager.instance.getRoleModel(roleIndex);
        AddChildToParent(player1.transform, roleTrans);
        // The animation number is one-based, so role 0 asks for 1; models without these receivers
        // ignore both messages.
        player1.SendMessage("playSelectRoleAni", roleIndex + 1, SendMessageOptions.DontRequireReceiver);
        player1.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
    }
    //播放腰部动画
    IEnumerator PlayerAnimation(GameObject player)
    {
        if (player)
        {
            player.animation.Play("Idle_01");
            yield return new WaitForSeconds(player.animation["Idle_01"].length);
            // The player may be destroyed during the Idle_01 wait, so it is checked again before
            // cross-fading into looping Idle_02.
            if (player)
            {
                player.animation.CrossFade("Idle_02");
                player.animation.wrapMode = WrapMode.Loop;
            }
        }
    }
    void ZoomIn()
    {
        // Started by name, so it can also be stopped by name.
        StartCoroutine("PlayZoomIn");
    }

    void BackZoomIn()
    {
        StartCoroutine(PlayBackZoomIn());
    }

    //选择船长界面镜头拉近
    IEnumerator PlayZoomIn()
    {
        yield return null;
        // Runs one frame later; PlayBackZoomIn differs only by passing 1 instead of 2 as the last
        // argument.
        RolesUI.Show(-1,0,2);
    }

    //船长界面镜头拉远
    IEnumerator PlayBackZoomIn()
    {
        yield return null;
        RolesUI.Show(-1,0,1);
    }

    void ZoomOut()
    {
        StartCoroutine("PlayZoomOut");
    }

    IEnumerator PlayZoomOut()
    {
        yield return null;
        UIManager.instance.ShowPanel("MainPanel", 0);
    }

    void AddChildToParent(Transform child, Transform parent)
    {
        // Snaps the child onto the anchor with zero offset, no rotation and unit scale; callers
        // needing another scale or offset set it afterwards, as CreatePet does.
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
    }

    void LookRide()
    {
        StartCoroutine("PlayLookRide");
    }

    void LookXiaoxinFromRide()
    {
        StartCoroutine("PlayBackFromRide");
    }

    IEnumerator PlayLookRide()
    {
        sceneCamera.animation.Play("CameraToRide");
        yield return new WaitForSeconds(sceneCamera.animation["CameraToRide"].length);
    }
    IEnumerator PlayBackFromRide()
    {
        sceneCamera.animation.Play("CameraBackFromRide");
        yield return new WaitForSeconds(sceneCamera.animation["CameraBackFromRide"].length);
    }

    void LookPet()
    {
        isLookPet = true;
    }

    IEnumerator WaitAndStop()
    {
        // Stamps the start time used by Update's lerp and clears all three view flags two seconds
        // later, matching the lerp's two-second span.
        beginTime = Time.time;
        yield return new WaitForSeconds(2);
        isLookPet = false;
        isLookRide = false;
        isLookXiaoxinFromeRide = false;
    }

    void Update()
    {
        if (isLookRide)
        {
            // t runs from 0 to 1 over two seconds after beginTime, so one second in puts the
            // camera halfway; Lerp clamps t, so it rests at the end point until the flag is
            // cleared.
            sceneCamera.transform.localPosition = Vector3.Lerp(cameraPosition, cameraLookRidePosition, (Time.time - beginTime) / 2);
            sceneCamera.transform.LookAt(ridePosition);
        }
        else if (isLookXiaoxinFromeRide)
        {
            sceneCamera.transform.localPosition = Vector3.Lerp(cameraLookRidePosition, cameraPosition, (Time.time - beginTime) / 2);
            sceneCamera.transform.LookAt(ridePosition);
        }
    }

    public void setPetValid(bool state)
    {
        GameObject obj = transform.FindChild("Pet/PetPosition").gameObject;
        obj.active = state;
    }

    public void CreatePet(int id=0)
    {
        // The previous pet is destroyed so only one model sits under PetPosition.
        if (Pet != null)
        {
            Destroy(Pet);
        }

        Pet = PetModelManager.SharedPetModelManager().GetPetModel(id,ModelType.ModelType_Boat);

        GameObject pos = transform.FindChild("Pet/PetPosition").gameObject;

        // ChangeDress sends its messages after a short wait, by which time the pet below has been
        // parented and scaled.
        StartCoroutine("ChangeDress", id);

        AddChildToParent(Pet.transform, pos.transform);
        Pet.transform.localPosition = new Vector3(0, 0, 0);

        // An egg with no pet model for this id is shown at 0.004 scale and lowered 0.5 units, any
        // other egg at 0.002; non-egg pets keep unit scale.
        if (Pet.name == "PetEgg")
        {
            if (PetModelManager.SharedPetModelManager().isPetModelNull(id))
            {
                Pet.transform.localScale = new Vector3(0.004f, 0.004f, 0.004f);
                Pet.transform.localPosition = new Vector3(0, -0.5f, 0);
            }
            else
            {
                Pet.transform.localScale = new Vector3(0.002f, 0.002f, 0.002f);
            }
        }
        else
        {
            Pet.transform.localScale = Vector3.one;
        }
        Pet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    IEnumerator ChangeDress(int id)
    {
        yield return new WaitForSeconds(0.01f);
        // Both messages go to whatever Pet holds when the wait ends; a model without these methods
        // ignores them.
        Pet.SendMessage("setPetId", id, SendMessageOptions.DontRequireReceiver);
        Pet.SendMessage("updatePetDress",SendMessageOptions.DontRequireReceiver);
    }

    public void SetPetValid(bool state)
    {
        transform.FindChild("Pet/PetPosition").gameObject.SetActive(state);
    }

    public void LookOnPet()
    {
        // The old tween is told to cancel before a new one starts, and TweenPosition.Begin starts
        // from petPositionObj's current position, so fast up and down toggles continue from
        // wherever the object is.
        if(petTween != null)
        {
            petTween.CancelInvoke();
        }
        petTween = TweenPosition.Begin(petPositionObj,tweenTime,upPosition);
        petTween.method = UITweener.Method.Linear;
        StartCoroutine("PlayLookPet");
    }

    IEnumerator PlayLookPet()
    {
        sceneCamera.animation.Play("CamereToPet");
        yield return new WaitForSeconds(sceneCamera.animation["CamereToPet"].length);
    }

    public void LookXiaoxinFromPet()
    {
        if (petTween != null)
        {
            petTween.CancelInvoke();
        }
        // Mirrors LookOnPet, moving petPositionObj back toward downPosition over tweenTime.
        petTween = TweenPosition.Begin(petPositionObj, tweenTime, downPosition);
        petTween.method = UITweener.Method.Linear;
        StartCoroutine("PlayLookXiaoxinFromPet");
    }

    IEnumerator PlayLookXiaoxinFromPet()
    {
        sceneCamera.animation.Play("CameBackFromPet");
        yield return new WaitForSeconds(sceneCamera.animation["CameBackFromPet"].length);
    }

    public void CreateDriver(int driverid)
    {
        if (Ride != null)
        {
            Destroy(Ride);
        }
        // Any earlier ride is destroyed first, and the new one is snapped onto the pos3 anchor of
        // the boat under BoatWave.
        Ride = DriverModelManager.ShareDriverModelManager().GetDriverModel(driverid);
        Transform pos = transform.FindChild("BoatWave/Boat/pos3");
        AddChildToParent(Ride.transform, pos);
    }
}
