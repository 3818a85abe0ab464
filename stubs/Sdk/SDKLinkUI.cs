// Stand-in for the publisher SDK's "SDKLinkUI" object, which receives the jump orders and rewards sent to the game.
using UnityEngine;

public class SDKLinkUI : MonoBehaviour
{
    void Awake() { DontDestroyOnLoad(gameObject); }
    void JumpIntoGameType(string order) { SdkLog.Log("SDKLinkUI.JumpIntoGameType " + order); }
    void giveUserReward(string reward) { SdkLog.Log("SDKLinkUI.giveUserReward " + reward); }
}
