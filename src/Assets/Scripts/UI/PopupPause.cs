/*
 * Pause popup that adds a DOTween sequence on top of the base popup animation. On open, the
 * background and both sound toggles punch in and fade up. On a soft close, the same sequence plays
 * in reverse before the base close runs. The sequence and the leave handler are both created on
 * the first Open.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupPause : UIPopup
{
    private Sequence m_sequence;
    //serialize
    public Image background;
    public MusicButton musicToggle;
    public SFXButton sfxToggle;
    public Button leave;

    private void CreateSequence()
    {
        m_sequence = DOTween.Sequence();

        // background
        var punch = new Vector3(2, 2, 0);
        // Alphas are zeroed before the tweens are built, so each fade runs from 0 to 1 and playing
        // backwards returns them to transparent.
        background.color = new Color(background.color.r, background.color.g, background.color.b, 0);
        musicToggle.Image.color = new Color(musicToggle.Image.color.r, musicToggle.Image.color.g, musicToggle.Image.color.b, 0);
        sfxToggle.Image.color = new Color(sfxToggle.Image.color.r, sfxToggle.Image.color.g, sfxToggle.Image.color.b, 0);

        
        m_sequence.Append(background.transform.DOPunchScale(punch, 0.3f, 10, 1));
        m_sequence.Join(background.DOFade(1, 0.3f));

        punch = new Vector3(0.5f, 0.5f, 0);
        m_sequence.Join(background.DOFade(1, 0.3f));
        // Insert starts the toggle punches 0.1 s in, and each following Join shares that start, so
        // the sequence lasts 0.4 s.
        m_sequence.Insert(0.1f, musicToggle.transform.DOPunchScale(punch, 0.2f, 10, 1));
        m_sequence.Join(musicToggle.Image.DOFade(1, 0.3f));
        m_sequence.Insert(0.1f, sfxToggle.transform.DOPunchScale(punch, 0.2f, 10, 1));
        m_sequence.Join(sfxToggle.Image.DOFade(1, 0.3f));

        // Runs on unscaled time so it plays while the game is paused, and it is kept after
        // completion so it can be replayed and reversed.
        m_sequence.SetUpdate(true);
        m_sequence.Pause();
        m_sequence.SetAutoKill(false);
    }

    private void Resume()
    {
        Close();
    }

    private void Leave()
    {
        MonoSingleton<GameController>.instance.Disconnect();
        Close();
    }

    public void Open()
    {
        AnimateIn();
        if (m_sequence == null)
        {
            leave.onClick.AddListener(Leave);
            CreateSequence();
        }
        m_sequence.timeScale = 1;
        m_sequence.PlayForward();
    }

    public override void Close(bool hard = false)
    {
        if (!hard)
        {
            // At double speed the reverse takes 0.2 s of the 0.4 s duration, while the base close
            // waits the full Duration.
            m_sequence.timeScale = 2f;
            m_sequence.PlayBackwards();
            DOVirtual.DelayedCall(m_sequence.Duration(), () => base.Close(hard));
        }
        else
            base.Close(hard);
    }
}
