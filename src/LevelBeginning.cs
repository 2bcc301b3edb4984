/*
 * Scripts the opening scene, where the player starts unconscious with input off. On the first
 * frame the animator reports Grounded, a thump plays, the camera shakes, a skeleton appears and,
 * one second later, it speaks. Walking left past x = -592 instead triggers a sign dialogue. Either
 * dialogue's close handler brings back the hint sign, removes the skeleton and returns control to
 * the player. Two flags limit each trigger to one firing until ResetLevel clears them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelBeginning : LevelScript
{
    public Player player;
    public MainCamera mainCamera;
    public SkeletonMan skeletonMan1;
    public HintSign hintSign1;

    private Animator m_playerAnimator;
    private bool m_hasInteracted;
    private bool m_hasWalkedAway;
    private float m_shakeTime;

    protected override void Start()
    {
        ResetLevel();
        base.Start();
    }

    public override void ResetLevel()
    {
        m_playerAnimator = player.GetComponent<Animator>();
        m_playerAnimator.SetBool("Unconcious", true);
        player.DeactivatePlayerInput();
        SetObjectInteractable(skeletonMan1, false);
        SetObjectVisible(skeletonMan1, false);

        m_hasInteracted = false;
        m_hasWalkedAway = false;
        // Cleared so ShakeCamera runs its full 0.3 s again after a reset.
        m_shakeTime = 0f;
        // Zeroes input axes so a held key does not carry into the restarted scene.
        Input.ResetInputAxes();
        player.Reset();

        base.ResetLevel();
    }

    protected override void Update()
    {
        if (!m_hasInteracted)
        {
            CheckIfInteracted();
        }
        if (!m_hasWalkedAway)
        {
            CheckIfWalkedAway();
        }

        base.Update();
    }

    private void CheckIfInteracted()
    {
        // Landing is read from the animator's Grounded flag, so this fires on the first grounded
        // frame.
        if (m_playerAnimator.GetBool("Grounded"))
        {
            AudioHandler.Instance.PlaySound("Thump");
            StartCoroutine(TalkToDownedPlayer(1f));
            m_hasInteracted = true;
            StartCoroutine(ShakeCamera());
            StartCoroutine(ShowSkeletonMan());
        }
    }

    private void CheckIfWalkedAway()
    {
        if (player.transform.position.x < -592)
        {
            TalkToPlayerWalkingWrongWay();
            m_hasWalkedAway = true;
        }
    }

    private IEnumerator ShowSkeletonMan()
    {
        SetObjectVisible(skeletonMan1, true);
        // Shown, but left non-interactable during the introduction.
        SetObjectInteractable(skeletonMan1, false);
        skeletonMan1.StartGlitch();
        SetObjectVisible(hintSign1, false);
        SetObjectInteractable(hintSign1, false);
        yield return null;
    }

    private IEnumerator TalkToDownedPlayer(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        var dialogText = new List<string>()
        {
            "Nice to see <color=#800000ff>you</color> again!",
            "Are you alright? Hello? Are you sleeping? . . ."
        };

        Dialogue(dialogText, "SkeletonMan");
    }

    private void TalkToPlayerWalkingWrongWay()
    {
        var dialogText = new List<string>()
        {
            "The other way!",
            ". . ."
        };

        Dialogue(dialogText, "Sign-Outdoor");
    }

    private void Dialogue(List<string> dialogText, string image)
    {
        var portraits = Enumerable.Repeat(image, dialogText.Count).ToList();
        DialogueHandler.GetInstance().CreateDialogue(dialogText.ToList(), portraits, DialogueClosed);
        player.GetController().Velocity = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Both dialogues share this handler, so closing the wrong-way sign dialogue also does all of
    /// this.
    /// </summary>
    private void DialogueClosed()
    {
        SetObjectVisible(hintSign1, true);
        SetObjectInteractable(hintSign1, true);
        StartCoroutine(RemoveSkeletonMan(0.2f, skeletonMan1));
        player.ActivatePlayerInput();
        m_playerAnimator.SetBool("Unconcious", false);
    }

    private IEnumerator ShakeCamera()
    {
        // Each frame offsets the camera by up to 1 unit in x and y. After 0.3 s, Restore snaps it
        // to (0, 0, -10).
        while (m_shakeTime < 0.3)
        {
            mainCamera.Shake(1, 1);
            yield return null;
            m_shakeTime += Time.deltaTime;
        }
        mainCamera.Restore();
    }
}
