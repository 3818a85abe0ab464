/*
 * Runs a loading screen. Each frame a slider shows the larger of two values: a slowly rising timer
 * and the level-load progress from LTUIInterface. A particle moves along with the bar. Enabling
 * resets the bar and shows one random tip, and disabling leaves the bar full.
 */
using UnityEngine;

public class LoadGameSceneUI : MonoBehaviour
{
    public UISlider progressBar;
    public Transform particle;
    public UILabel[] tipLabels;

    private int  priId;
    private float uptime = 0;
    private float targetProgress;
    private float progress;
    private float particleStartX;

    void Awake()
    {
        particleStartX = particle.localPosition.x;
    }

    void OnEnable()
    {
        SetProgress(0);
        progress = targetProgress = 0;
        for (int i = 0; i < tipLabels.Length; i++)
        {
            tipLabels[i].gameObject.SetActive(false);
        }
        // Range(0, 3) yields 0, 1 or 2, so only one of the first three tips can show.
        int index = UnityEngine.Random.Range(0, 3);
        tipLabels[index].gameObject.SetActive(true);
    }

    void Start()
    {
        uptime = 0;
    }

    void Update()
    {
        targetProgress = Mathf.Clamp01(Mathf.Max(uptime, LTUIInterface.instance.GetLevelLoadProgress()));
        // The timer gains 0.1 per second until it reaches 0.8, about 8 seconds in, so without real
        // progress the bar stalls near 0.8.
        if (uptime < 0.8f)
        {
            uptime += Time.deltaTime * 0.1f;
        }
        progress = targetProgress;

        SetProgress(progress);
    }

    void OnDisable()
    {
        progressBar.value = 1;
    }
    public void SetProgress(float p)
    {
        progressBar.value = p;
        // The particle stands the fraction p of the way from its start to x = 305, e.g. from 0
        // with p = 0.5 at 152.5, so it follows the bar and goes back with it.
        if (particleStartX < 305)
        {
            particle.localPosition = new Vector3(
                particleStartX + p * (305 - particleStartX),
                particle.localPosition.y,
                particle.localPosition.z);
        }
    }
}
