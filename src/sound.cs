using UnityEngine;
using UnityEngine.UI;
public class sound : MonoBehaviour
{
    /// <summary>
    /// Plain value fields with no behaviour attached here.
    /// </summary>
    public float volume;
    public float volumeMusic;
    public Text VolumeNumber, VolumeMusicNumber;

    public Slider sliderSound, Music;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
