/*
 * Drives the final boss level. After an opening dialogue, reaching the first sequenced skeleton
 * starts an auto-scrolling camera that moves through fixed stages, while LevelScript's queue hands
 * skeletons along. Activating the ending pump freezes the player, mutes the music and, one second
 * later, opens the closing dialogue. Closing that dialogue starts a five-second camera shake that
 * fades in an explosion and grows a circle, after which the credits exit is moved onto the player.
 * m_checkpoint holds the scroll stage, and m_shakeTime holds the shake progress that both
 * ShakeCamera and Explode read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossLevel : LevelScript
{
    public Player player;
    public Pump endingPump;
    public ExitBlock credits;
    public MainCamera mainCamera;
    public SpriteRenderer explosion;
    public GameObject explosionCircle;
    public SkeletonMan boss;
    private CameraController2D m_cameraController;
    private Vector3 m_cameraStartingPos;
    private bool m_isEnding;
    private float m_shakeTime;
    private Vector3 m_finalCameraPosition;
    private int m_checkpoint;

    protected override void Start()
    {
        m_cameraController = mainCamera.GetComponent<CameraController2D>();
        // Cached so ResetLevel can put the camera back after scrolling has moved it.
        m_cameraStartingPos = mainCamera.transform.position;
        // The credits exit stays hidden until the ending moves it onto the player.
        credits.GetComponent<SpriteRenderer>().enabled = false;

        TalkToPlayerBeginning();

        // base.Start builds the skeleton queue and leaves the lowest-SequenceOrder skeleton
        // visible in m_closestSkeletonMan.
        base.Start();
    }

    public override void ResetLevel()
    {
        m_cameraController.IsScrolling = false;
        mainCamera.transform.position = m_cameraStartingPos;
        // Returning to stage 0 lets Update start the scroll again when the player nears the first
        // skeleton.
        m_checkpoint = 0;
        m_cameraController.ScrollingSpeedY = 0;
        m_cameraController.ScrollingSpeedX = 0;

        base.ResetLevel();
    }

    protected override void Update()
    {
        // This must run before UpdateSkeletons. Once the player is within 70 units, that call
        // advances m_closestSkeletonMan past the SequenceOrder 0 skeleton in the same frame, and
        // this check could then never match.
        if (m_closestSkeletonMan != null && Vector3.Distance(player.transform.position, m_closestSkeletonMan.transform.position) < 70f && m_closestSkeletonMan.SequenceOrder == 0 && m_checkpoint == 0)
        {
            m_cameraController.IsScrolling = true;
            m_cameraController.ScrollingSpeedX = 0;
            m_cameraController.ScrollingSpeedY = 45;
            m_checkpoint = 1;
        }

        UpdateSkeletons(player);
        CheckIfEnding();
        CheckCheckpoints();

        base.Update();
    }

    private void CheckCheckpoints()
    {
        // Stages advance in order: up at 45 until y reaches 720, right at 250 until x reaches
        // 1280, up at 40 until y reaches 2160, right at 65 until x reaches 2560, then stop. The
        // else-if chain allows at most one stage change per frame.
        if (mainCamera.transform.position.y >= 720 && m_checkpoint == 1)
        {
            m_cameraController.ScrollingSpeedY = 0;
            m_cameraController.ScrollingSpeedX = 250;
            m_checkpoint = 2;
        }
        else if (mainCamera.transform.position.x >= 1280 && m_checkpoint == 2)
        {
            m_cameraController.ScrollingSpeedY = 40;
            m_cameraController.ScrollingSpeedX = 0;
            m_checkpoint = 3;
        }
        else if (mainCamera.transform.position.y >= 2160 && m_checkpoint == 3)
        {
            m_cameraController.ScrollingSpeedY = 0;
            m_cameraController.ScrollingSpeedX = 65;
            m_checkpoint = 4;
        }
        else if (mainCamera.transform.position.x >= 2560 && m_checkpoint == 4)
        {
            m_cameraController.ScrollingSpeedY = 0;
            m_cameraController.ScrollingSpeedX = 0;
            m_checkpoint = 5;
        }
    }

    private void CheckIfEnding()
    {
        // m_isEnding makes this run once, and disabling the pump and the player's input stops
        // further interaction.
        if (endingPump.IsActive && !m_isEnding)
        {
            boss.GetComponent<SpriteRenderer>().color = new Color(0f, 1f, 0f, 1f);
            // Only the playing music is silenced; the volume setting stays for later tracks.
            AudioHandler.Instance.GetComponent<AudioSource>().volume = 0;
            m_isEnding = true;
            endingPump.enabled = false;
            player.DeactivatePlayerInput();
            StartCoroutine(EndGame());
            // Saved so ShakeCamera can undo the random shake offsets when it finishes.
            m_finalCameraPosition = mainCamera.transform.position;
        }
    }

    private IEnumerator EndGame()
    {
        yield return new WaitForSeconds(1f);
        StartCoroutine(TalkToPlayerEnd());
    }

    private void TalkToPlayerBeginning()
    {
        var dialogText = new List<string>() {
            "Life is running away from you.",
            "Good luck.",
        };

        Dialogue(dialogText, "SkeletonMan");
    }

    private IEnumerator TalkToPlayerEnd()
    {
        var dialogText = new List<string>() {
            ". . .",
            "You finally got me.",
        };

        Dialogue(dialogText, "SkeletonMan");

        yield return null;
    }

    private void Dialogue(List<string> dialogText, string image)
    {
        // One portrait per dialogue line, all using the same image.
        var portraits = Enumerable.Repeat(image, dialogText.Count).ToList();
        DialogueHandler.GetInstance().CreateDialogue(dialogText.ToList(), portraits, DialogueClosed);
        // Zeroing velocity keeps the player from sliding while the dialogue is open.
        player.GetController().Velocity = new Vector3(0f, 0f, 0f);
    }

    private void DialogueClosed()
    {
        // The opening dialogue also closes through here, but only the ending one, with m_isEnding
        // set, starts the shake.
        if (m_isEnding)
        {
            StartCoroutine(ShakeCamera(5));
        }
    }

    private IEnumerator ShakeCamera(float waitTime)
    {
        // Shake range and explosion alpha both scale with m_shakeTime. At 2.5 seconds the range is
        // 5 units and alpha is 0.5; at 5 seconds they peak at 10 units and alpha 1.
        while (m_shakeTime < waitTime)
        {
            ParticleEffectHandler.Instance.EmitAt("Boss Effect", 1, explosionCircle.transform.position);
            mainCamera.Shake(m_shakeTime * 2, m_shakeTime * 2);
            explosion.color = new Color(explosion.color.r, explosion.color.g, explosion.color.b, Mathf.Lerp(0, 1, m_shakeTime * 0.2f));
            // A new Explode starts every frame, and each applies its scale 0.4 s later using
            // whatever m_shakeTime is at that moment.
            StartCoroutine(Explode(0.4f));
            yield return null;
            m_shakeTime += Time.deltaTime;
        }

        mainCamera.transform.position = m_finalCameraPosition;
        // After a further waitTime seconds, the credits exit block is moved to the player's
        // position.
        yield return new WaitForSeconds(waitTime);
        credits.transform.position = player.transform.position;
    }

    private IEnumerator Explode(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        player.GetComponent<Animator>().SetBool("Unconcious", true);
        player.GetComponent<Animator>().SetBool("Grounded", false);

        // The circle's X and Z scale run from 1 to 2500 over five seconds of shaking. At
        // m_shakeTime 2.5 the scale is about 1250.5.
        explosionCircle.transform.localScale = new Vector3(Mathf.Lerp(1, 2500, m_shakeTime * 0.2f), 1f, Mathf.Lerp(1, 2500, m_shakeTime * 0.2f));
    }
}
