/*
 * Bobs the object around its starting local y by sin(time / timeScale) × positionScale; local x
 * and z are kept at zero.
 */
using UnityEngine;

public class PetWavePosition : MonoBehaviour
{
    private Transform self = null;


    private void Start()
    {
        self = transform;

        posY = self.localPosition.y;
    }

    private void Update()
    {
        self.localPosition = new Vector3(0f, posY + Mathf.Sin(Time.time / timeScale) * positionScale, 0f);

    }


    public float timeScale = 1.0f;
    public float positionScale = 1.0f;
    public float posY = 0f;
}
