/*
 * Central audio player for the game, reached through the static instance that Awake sets. Two
 * AudioSources do the work. The one on this object (audio) carries background music and many
 * effects, and the UI source taken from UIManager in Start carries most menu, boss and vehicle
 * cues. A single isMusic flag, seeded in Initialize and flipped by Toogle, gates most Play
 * methods, while the TurnVolume methods silence or restore both sources. Many cues call
 * FadeOffAndIn, which dips the main source toward a target volume and brings it back to 1 in a
 * named coroutine; a new fade replaces a running one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 音乐管理类
/// </summary>
public class MusicManager : MonoBehaviour
{
    //提供外部访问该类的实例
    public static MusicManager instance;

    public AudioClip coin;
    public AudioClip enemy;
    public AudioClip bomb;
    public AudioClip BGM;
    public AudioClip StartBGM;
    public AudioClip MenuBGM;
    public AudioClip SharkOutoffWater;
    public AudioClip rideShark;
    public AudioClip rideRocket;
    public AudioClip scrollLeft;
    public AudioClip scrollRight;
    public AudioClip scrollUp;
    public AudioClip scrollDown;
    public AudioClip mushRoomSafe;
    public AudioClip duck;
    public AudioClip SpringboardStart;
    public AudioClip SpringboardEnd;

    public AudioClip Alert;
    public AudioClip startGame1;    //点击开始按钮的声音
    public AudioClip startGame2;    //新手教程结束声音
    public AudioClip hurt;
    public AudioClip giftBag;
    public AudioClip resurrect;
    public AudioClip[] die;
    public AudioClip slogan;
    public AudioClip upgrade;
    public AudioClip upgradeMax;
    public AudioClip enterRainbow;     //进入通天塔空气声
    public AudioClip upgradePet;       //升级宠物
    public AudioClip downloadPet;       //下载宠物
    public AudioClip[] petSelect;       //选择宠物
    /// <summary>
    /// Master sound switch checked by most Play methods. TurnOn and TurnOff change only this flag
    /// and leave both volumes as they are.
    /// </summary>
    bool isMusic = false;
    public AudioClip[] roles;	//0 1 2 选择角色的说话声(飞飞 塔塔 炸炸)

    /// <summary>
    /// Second source borrowed from UIManager in Start; it stays null until then, so Play calls that
    /// use it must not run earlier.
    /// </summary>
    AudioSource uiAduio = null;

    /// <summary>
    /// Last track set by PlayStartBGM or PlayBGM1, replayed by PlayBGM after pauses and
    /// resurrection; it is null until one of them has run.
    /// </summary>
    AudioClip curBGM = null;

    public AudioClip slideSound;
    public AudioClip[] winResult;       //胜利音效
    public AudioClip jumpSound;
    public AudioClip CGSound;
    public AudioClip BossBorn;
    public AudioClip BossWarn;
    public AudioClip BossHungry;
    public AudioClip BossDepth;
    public AudioClip SmallBossBorn;
    public AudioClip VoiceRspReward;    //海返团购语音
    public AudioClip cheer;             //欢呼声
   
    /// <summary>
    /// Arguments for one FadeOffAndInVolume run. The fade goes down to volume over outTime seconds,
    /// then up to 1 over inTime seconds.
    /// </summary>
    private class FadeVolume 
    {
        public float volume;
        public float outTime;
        public float inTime;

        public FadeVolume(float outTime, float inTime, float volume)
        {
            this.volume = volume;
            this.outTime = outTime;
            this.inTime = inTime;
        }
    }
    /// <summary>
    /// Runs after every Awake in the scene, so UIManager.instance is expected to be set by then.
    /// </summary>
    void Start ()
    {
        //让场景切换的时候保持音乐继续播放
        DontDestroyOnLoad(gameObject);
        uiAduio = UIManager.instance.audio;
		Initialize();
    }

    public void Initialize() 
    {
        Debug.Log("MusicManager Initialize");
        // The payment SDK's music switch, then the player's saved choice (LTUIInterface.IsMute); UIManager,
        // PaymentManager and LTUIInterface instances must exist before Start runs.
        isMusic = PaymentManager.instance.paymentSdk.isMusic() && !LTUIInterface.instance.IsMute;
        Debug.Log("isMusic :" + isMusic);
        if (isMusic)
            TurnVolumeOn();
        else
            TurnVolumeOff();
    }

    void Awake()
    {
        Debug.Log("MusicManager Awake");
        // Set in Awake so other scripts' Start methods can already reach the manager.
        instance = this;
    }
    
    // Update is called once per frame
    void Update ()
    {
	}

    // 切换音乐
    public void Toogle()
    {
        // When turning off, StopAllCoroutines must come before TurnVolumeOff. A running fade would
        // otherwise keep raising the volume and finish by setting it to 1 again.
        isMusic = !isMusic;
        if (isMusic)
            TurnVolumeOn();
        else 
        {
            Debug.Log("StopAllCoroutines");
            StopAllCoroutines();
            TurnVolumeOff();
        }
        // Turning sound back on restarts the menu music only if the main source is silent; a track
        // already playing keeps going.
        if (isMusic && !audio.isPlaying)
            PlayMenuBGM();
    }

    public void TurnOff() 
    {
        isMusic = false;
    }

    public void TurnOn()
    {
        isMusic = true;
    }

    public void TurnVolumeOff()
    {
        audio.volume = 0;
        uiAduio.volume = 0;
    }

    public void TurnVolumeOn()
    {
        // Does nothing while isMusic is false, so a volume restore cannot undo a muted state.
        if (isMusic)
        {
            audio.volume = 1;
            uiAduio.volume = 1;
        }
    }

    public bool IsMusicOn 
    {
         get 
         {
             return isMusic;
         }
    }
    
    // 开始菜单播放slogan
    public void PlaySlogen()
    {
        // The slogan plays without an isMusic check. After 3 seconds the coroutine starts the menu
        // music, which does check the flag. PlayerRoleSound can cancel that coroutine by name.
        audio.PlayOneShot(slogan);
        StartCoroutine("PlaySlogenDelay", 3f);
    }

    IEnumerator PlaySlogenDelay(float duration)
    {
        Debug.Log("PlaySlogenDelay start");
        yield return new WaitForSeconds(duration);
        Debug.Log("WaitForSeconds " + duration);
        PlayMenuBGM();
    }

    // 菜单面播放音乐
    public void PlayMenuBGM()
    {
        Debug.Log("PlayMenuBGM");
        if (isMusic)
        {
            // Replaces whatever clip the main source holds and loops it; one-shots already playing
            // on that source keep going.
            audio.clip = MenuBGM;
            audio.loop = true;
            audio.Play();
        }
    }

    /// <summary>
    /// 播放海返团购奖励领取语音
    /// </summary>
    public void PlayRspReward()
    {
        if (isMusic)
        {
            audio.PlayOneShot(VoiceRspReward);
        }
    }

    public void PlaySharkOutoffWater()
    {
        if (isMusic)
            audio.PlayOneShot(SharkOutoffWater);
    }

    public void PlaySpringboardStart()
    {
        if (isMusic)
            audio.PlayOneShot(SpringboardStart);
    }

    public void PlaySpringboardEnd()
    {
        if (isMusic)
            audio.PlayOneShot(SpringboardEnd);
    }

    public void PlayHurt()
    {
        if (isMusic)
            audio.PlayOneShot(hurt);
    }

    public void PlayCoin()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(coin);
        }
    }

    public void PlayAlert()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(Alert);
        }
    }

    public void PlayBomb()
    {
        if (isMusic)
        {
            audio.PlayOneShot(bomb);
        }
    }

    public void PlayDuck()
    {
        if (isMusic)
        {
            audio.PlayOneShot(duck);
        }
    }

    public void PlayCoin(Vector3 pos)
    {
        // Also needs a non-zero main volume, so no positional coin is spawned during a fade to 0
        // or when muted.
        if (isMusic)
            if (audio.volume > 0) 
              PlayAudioClip(coin, pos, 1);
    }

    /// <summary>
    /// Creates a temporary object at position with its own 3D source, with logarithmic falloff out
    /// to 20 units. The object is destroyed after clip.length seconds, so clip must not be null.
    /// </summary>
    private void PlayAudioClip(AudioClip clip, Vector3 position, float volume)
    {
        GameObject audioObject = new GameObject("One shot audio");
        audioObject.transform.position = position;
        AudioSource source = audioObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.maxDistance = 20;
        source.rolloffMode = AudioRolloffMode.Logarithmic;
        source.Play();
        Destroy(audioObject, clip.length);
    }

    public void PlayStartBGM(bool isFade = false)
    {
        if (isMusic)
        {
            if (isFade)
            {
                // Fades the current music to 0 over 4 seconds. The coroutine below swaps in
                // StartBGM once that time is up, just as the fade coroutine starts raising the
                // volume back over 4 seconds.
                FadeOffAndIn(4f, 4f, 0);
                StartCoroutine("PlayStartBGMDelay");
            }
            else
            {
                audio.clip = StartBGM;
                curBGM = StartBGM;
                audio.loop = true;
                audio.Play();
            }
        }
    }

    IEnumerator PlayStartBGMDelay()
    {
        yield return new WaitForSeconds(4f);
        audio.clip = StartBGM;
        curBGM = StartBGM;
        audio.loop = true;
        audio.Play();
    }

    public void PlayBGM1()
    {
        if (isMusic)
        {
            audio.clip = BGM;
            curBGM = BGM;
            audio.loop = true;
            audio.Play();
        }
    }

    public void PlayBGM()
    {
        if (isMusic)
        {
            // Replays curBGM from the start. If neither PlayStartBGM nor PlayBGM1 has run, the
            // source is given a null clip.
            audio.clip = curBGM;
            audio.loop = true;
            audio.Play();
        }
    }

    public void PauseBGM()
    {
        Debug.Log("PauseBGM");
        audio.Pause();
    }

    public void StopBGM()
    {
        audio.Stop();
    }

    public void PlayRideShark()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(rideShark);
            // Ducks the main music to half volume for 0.1 seconds in, 0.2 back, while the ride cue
            // plays on the UI source, which the fade does not touch.
            FadeOffAndIn(0.1f, 0.2f, 0.5f);
        }
    }

    public void PlayRideRocket()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(rideRocket);
            FadeOffAndIn(0.1f, 0.2f, 0.5f);
        }
    }

    public void PlayGiftBag()
    {
        if(isMusic)
        {
            // Stopping the UI source first cuts off any one-shot still playing there before the
            // gift cue starts.
            uiAduio.Stop();
            uiAduio.PlayOneShot(giftBag);
            FadeOffAndIn(0.6f, 2f, 0.3f);
        }
        
    }

    public void PlayEnterRainbow()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(enterRainbow);
            FadeOffAndIn(0.6f, 3f, 0.3f);
        }
    }

    public void PlayerScrollLeft()
    {
        Debug.Log("PlayerScrollLeft");
        if (isMusic)
        {
            uiAduio.PlayOneShot(scrollLeft);
            // Scroll and mushroom cues share this duck: down to 0.2 over 0.2 seconds, back up over
            // 0.8 seconds.
            FadeOffAndIn(0.2f, 0.8f, 0.2f);
        }
    }

    public void PlayerScrollRight()
    {
        Debug.Log("PlayerScrollRight");
        if (isMusic)
        {
            uiAduio.PlayOneShot(scrollRight);
            FadeOffAndIn(0.2f, 0.8f, 0.2f);
        }
    }

    public void PlayerScrollUp()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(scrollUp);
            FadeOffAndIn(0.2f, 0.8f, 0.2f);
        }
    }

    public void PlayerScrollDown()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(scrollDown);
            FadeOffAndIn(0.2f, 0.8f, 0.2f);
        }
    }

    public void PlayerMushroomSafe()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(mushRoomSafe);
            FadeOffAndIn(0.2f, 0.8f, 0.2f);
        }
    }

    public void PlayEndTutorial()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(startGame2);
            FadeOffAndIn(0.2f, 3f, 0.2f);
        }
    }

    public void PlayDownloadPet()
    {
        if (isMusic)
        {
            // A missing clip is logged rather than played, and no fade is started.
            if (downloadPet != null)
            {
                uiAduio.Stop();
                uiAduio.PlayOneShot(downloadPet);
                FadeOffAndIn(0.6f, 2f, 0.3f);
            }
            else
            {
                Debug.LogError("缺少宠物下载音效");
            }
        }
    }

    public void PlayUpgradePet()
    {
        if (isMusic)
        {
            if (upgradePet != null)
            {
                uiAduio.Stop();
                uiAduio.PlayOneShot(upgradePet);
                FadeOffAndIn(0.6f, 2f, 0.3f);
            }
            else
            {
                Debug.LogError("缺少宠物升级音效");
            }
        }
    }

    public void PlayBossBorn()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(BossBorn);
        }
    }

    public void PlayBossWarn()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(BossWarn);
        }
    }

    public void PlayBossHungry()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(BossHungry);
        }
    }

    public void PlayBossDie()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(BossDepth);
        }
    }

    public void PlaySmallBossBorn()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(SmallBossBorn);
        }
    }

    public void PlaySelectPet(int petId)
    {
        if (isMusic)
        {
            // Ids at or above ItemID.Xiaoguai are turned into an index by subtracting it, so
            // Xiaoguai+2 reads petSelect[2]; smaller ids are used as the index directly. The
            // result must be inside petSelect.
            if (petId >= (int)ItemID.Xiaoguai)
            {
                petId -= (int)ItemID.Xiaoguai;
            }
            if (petSelect[petId] != null)
            {
                uiAduio.Stop();
                FadeOffAndIn(0.6f, 2f, 0.3f);
                // The pet voice replaces the main clip without looping, so the music that was
                // playing stops until something restarts it.
                audio.clip = petSelect[petId];
                audio.loop = false;
                audio.Play();
                FadeOffAndIn(0.6f, 2f, 0.3f);
            }
            else
            {
                Debug.LogError("缺少宠物音效");
            }
        }
    }

    public void PlayUpgrade()
    {
        if (isMusic)
        {
            audio.PlayOneShot(upgrade);
        }
    }

    public void PlayUpgradeMax()
    {
        if (isMusic)
        {
            audio.PlayOneShot(upgradeMax);
        }
    }

    /// <summary>
    /// Null-checked entry used by slide, jump and CG sounds; they play on the UI source.
    /// </summary>
    public void Play(AudioClip clip)
    {
        if (isMusic)
        {
            if (clip != null)
            {
                uiAduio.PlayOneShot(clip);
            }
        }
    }

    // 当前播放声音渐变至0播放另外一首声音
    // prams---渐变消失时间，渐变出现时间
    public void FadeOffAndIn(float outTime, float inTime, float volume)
    {
        FadeVolume fade = new FadeVolume(outTime, inTime, volume);
        // The coroutine is started by name so this StopCoroutine can find and cancel an earlier
        // fade before the new one begins.
        StopCoroutine("FadeOffAndInVolume");
        StartCoroutine("FadeOffAndInVolume", fade);
    }

    IEnumerator FadeOffAndInVolume(FadeVolume fade)
    {
        int i = 0;
        // Fifty steps, each waiting outTime*0.02 seconds, cover outTime in total. For example,
        // from 1 to 0.3 the step is 0.7*0.02 = 0.014, and 50 of them reach 0.3.
        float volumeStep = (audio.volume - fade.volume) * 0.02f;
        while (i < 50)
        {
            i++;
            audio.volume -= volumeStep;
            yield return new WaitForSeconds(fade.outTime * 0.02f);
        }
        // The rise is measured from the volume actually reached, so from 0.3 each step adds 0.014
        // and 50 steps return to 1 over inTime seconds.
        volumeStep = (1 - audio.volume) * 0.02f;
        i = 0;
        while (i < 50)
        {
            i++;
            audio.volume += volumeStep;
            yield return new WaitForSeconds(fade.inTime * 0.02f);
        }
        // Snaps to exactly 1 so rounding in the float steps leaves no drift. This runs whatever
        // isMusic is now, which is why Toogle stops all coroutines when muting.
        audio.volume = 1;
     }

    public void PlayResurrect()
    {
        if (isMusic)
            audio.PlayOneShot(resurrect);
        // The delayed PlayBGM starts even with sound off, but PlayBGM itself checks isMusic. 1.8
        // seconds gives the resurrect cue time before the saved track resumes.
        StartCoroutine("PlayResurrectDelay", 1.8f);
    }

    IEnumerator PlayResurrectDelay(float duration)
    {
        yield return new WaitForSeconds(duration);
        PlayBGM();
    }

    public void PlayDie()
    {
        if (isMusic)
        {
            // Random.Range on ints leaves out the upper bound, so this picks 0, 1 or 2 and die
            // needs at least three clips.
            int i = Random.Range(0, 3);
            audio.PlayOneShot(die[i]);
        }
    }

    public void PlayerRoleSound(int roleId)
    {
        Debug.Log("StopCoroutine PlaySlogenDelay");
        // While MainPanel is shown, nothing happens, and a pending slogan-to-menu-music switch is
        // left running.
        if (UIManager.instance.GetPanel("MainPanel").gameObject.activeSelf)
        {
            return;
        }

        // Cancels the delayed menu music from PlaySlogen so it does not cut in over the role
        // voice.
        StopCoroutine("PlaySlogenDelay");
        if (isMusic)
        {
            audio.Stop();
            // Role item ids at or above ItemID.nimakeniba are shifted down by it to index roles,
            // which per its field comment holds voices 0 to 2.
            if (roleId >= (int)ItemID.nimakeniba)
            {
                roleId -= (int)ItemID.nimakeniba;
            }
            audio.PlayOneShot(roles[roleId]);
        }
    }

    public void PlayWin()
    {
        Debug.Log("PlayWin");
        if (isMusic)
        {
            audio.Stop();
            // Picks 0 or 1, so winResult needs at least two clips. The main source is stopped
            // first so the win cue plays on its own.
            int i = Random.Range(0, 2);
            audio.PlayOneShot(winResult[i]);
        }

    }

    public void PlayCheer()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(cheer);
            // Only with music on: the fade ends with the volume at 1.
            FadeOffAndIn(0.1f, 2.9f, 0.1f);
        }
    }

    public void PlaySlide()
    {
        Play(slideSound);
    }

    public void PlayJump()
    {
        Play(jumpSound);
    }

    public void PlayCGSound()
    {
        Play(CGSound);
    }


    public void PlayerSound(MusicType type)
    {
        Debug.Log("PlayerSound");
        if (!isMusic)
            return;

        // Every call stops the main source, music included, before the cue plays. A type with no
        // case below therefore only stops the sound.
        audio.Stop();
        switch (type)
        {
            case MusicType.StartGame:   // 点击开始按钮
                audio.PlayOneShot(startGame1);
                break;
            case MusicType.Die:        // 人物死亡地面上的声音
                // Delegates so the random death clip choice lives in one place. PlayDie checks
                // isMusic again, which already holds here.
                PlayDie();
                break;
            case MusicType.EnterRainbow: // 进入通天塔
                audio.PlayOneShot(enterRainbow);
                break;
            case MusicType.GiftBag:         // 点击礼包按钮
                audio.PlayOneShot(giftBag);
                break;
            case MusicType.Hurt:          // 人物降一级
                audio.PlayOneShot(hurt);
                break;
            case MusicType.Resurrect:        // 点击复活按钮
                audio.PlayOneShot(resurrect);
                break;
            case MusicType.ScrollLeft:       // 点击商城向左按钮
                audio.PlayOneShot(scrollLeft);
                break;
            case MusicType.ScrollRight:           // 点击商城向右按钮
                audio.PlayOneShot(scrollRight);
                break;
            case MusicType.Upgrade:         // 人物升级声音
                audio.PlayOneShot(upgrade);
                break;
            case MusicType.UpgradeMax:          // 人物升级到最大时的声音
                audio.PlayOneShot(upgradeMax);
                break;
        }
    }
}
