using UnityEngine;

/// <summary>
/// Plays the level music on one AudioSource and the sounds once each on a second one, so the sounds
/// do not cut the music. Registers itself as GameManager.Instance.MusicManager when it wakes.
/// </summary>
public class GameMusicManager : MonoBehaviour
{
    public AudioSource musicSource;
    public AudioSource soundsSource;

    [Header("MUSIC")]
    public AudioClip mainClip;
    public AudioClip cloudsClip;
    public AudioClip undergroundClip;
    public AudioClip waterClip;
    public AudioClip starClip;

    [Header("SOUNDS")]
    public AudioClip explosionSound;
    public AudioClip runningTimeSound;
    public AudioClip jumpWaterSound;
    public AudioClip jumpNormalSound;
    public AudioClip enemyStompSound;
    public AudioClip shotSound;
    public AudioClip enterPipeSound;
    public AudioClip playerDecreaseSound;
    public AudioClip gameOverSound;
    public AudioClip playerGrowupSound;
    public AudioClip highscoreSound;
    public AudioClip coinSound;
    public AudioClip baloonSound;
    public AudioClip flagDownSound;

    private AudioClip clipBeforeStar;

    void Awake()
    {
        GameManager.Instance.MusicManager = this;
    }

    void Start()
    {
        // A restart from a checkpoint goes on with the music that was playing there.
        if (GameManager.Instance.checkpointReached && GameManager.Instance.audioClipCheckpoint != null)
        {
            PlayMusic(GameManager.Instance.audioClipCheckpoint);
        }
        else
        {
            PlayMainClip();
        }
    }

    public void MuteMusic(bool mute)
    {
        musicSource.mute = mute;
    }

    /// <summary>
    /// The level's music: while the star clip plays, the music that the star interrupted.
    /// </summary>
    public AudioClip GetAudioClip()
    {
        return musicSource.clip == starClip ? clipBeforeStar : musicSource.clip;
    }

    public void PlayMainClip()
    {
        PlayMusic(mainClip);
    }

    public void PlayCloudsMusic()
    {
        PlayMusic(cloudsClip);
    }

    public void PlayUndergroundMusic()
    {
        PlayMusic(undergroundClip);
    }

    public void PlayWaterMusic()
    {
        PlayMusic(waterClip);
    }

    /// <summary>
    /// The star protection lasts as long as the star clip; then the music before it comes back.
    /// </summary>
    public void PlayStarMusic()
    {
        CancelInvoke("StarMusicFinished");
        if (musicSource.clip != starClip)
        {
            clipBeforeStar = musicSource.clip;
        }
        PlayMusic(starClip);
        Invoke("StarMusicFinished", starClip.length);
    }

    private void StarMusicFinished()
    {
        if (musicSource.clip == starClip)
        {
            PlayMusic(clipBeforeStar);
        }
        GameManager.Instance.playerController.DisableProtectedByStar();
    }

    private void PlayMusic(AudioClip clip)
    {
        musicSource.clip = clip;
        musicSource.Play();
    }

    private void PlaySound(AudioClip clip)
    {
        soundsSource.PlayOneShot(clip);
    }

    public void PlayExplosionSound()
    {
        PlaySound(explosionSound);
    }

    public void PlayRunningTimeSound()
    {
        PlaySound(runningTimeSound);
    }

    public void PlayJumpWaterSound()
    {
        PlaySound(jumpWaterSound);
    }

    public void PlayJumpNormalSound()
    {
        PlaySound(jumpNormalSound);
    }

    public void PlayEnemyStompSound()
    {
        PlaySound(enemyStompSound);
    }

    public void PlayShotSound()
    {
        PlaySound(shotSound);
    }

    public void PlayEnterPipeSound()
    {
        PlaySound(enterPipeSound);
    }

    public void PlayPlayerDecreaseSound()
    {
        PlaySound(playerDecreaseSound);
    }

    public void PlayGameOverSound()
    {
        PlaySound(gameOverSound);
    }

    public void PlayPlayerGrowupSound()
    {
        PlaySound(playerGrowupSound);
    }

    public void PlayHighscoreSound()
    {
        PlaySound(highscoreSound);
    }

    public void PlayCoinSound()
    {
        PlaySound(coinSound);
    }

    public void PlayBaloonSound()
    {
        PlaySound(baloonSound);
    }

    public void PlayFlagDownSound()
    {
        PlaySound(flagDownSound);
    }
}
