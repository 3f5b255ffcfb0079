using UnityEngine;

/// <summary>
/// Holds one footstep source per FootType; O_Player picks and mutes them.
/// </summary>
public class M_SoundManager : MonoBehaviour {
    public static M_SoundManager Instance;

    public AudioSource footGroundSound;
    public AudioSource footGrassSound;
    public AudioSource footSnowSound;
    public AudioSource footRainSound;
    public AudioSource footWoodSound;

    void Awake() {
        Instance = this;
    }
}
