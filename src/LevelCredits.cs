/*
 * Plays the credits scene. A white overlay fades out over one second, two layered images slide
 * toward x = 0, and then the credit texts and finally the menu prompt fade in. Each stage starts
 * the next when it finishes. Update watches Pause and Submit: the first press skips straight to
 * the finished layout, and a press after m_cancelAnimation is set loads the main menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelCredits : LevelScript
{
    public BImage front;
    public BImage middle;
    public SpriteRenderer white;

    private Text m_menuText;
    private float m_speedFront;
    private float m_speedMiddle;
    private Text[] m_credits;
    private bool m_cancelAnimation;

    protected override void Start()
    {
        m_menuText = GameObject.Find("MenuText").GetComponent<Text>();
        // The prompt wording follows the input device detected at start.
        m_menuText.text = (InputControl.Instance.GetInputState() == InputState.KeyboardMouse) ? "Press enter for Main Menu" : "Press start for Main Menu";

        m_credits = GameObject.Find("FadeInTexts").GetComponentsInChildren<Text>();
        foreach (Text text in m_credits)
        {
            // Credits start fully transparent so fadeInCredits can raise alpha from 0.
            text.color = new Color(1f, 1f, 1f, 0f);
        }

        updateSpeed();
        // The fade, slide and credit fade-in run once, one after another.
        StartCoroutine(fadeWhite());
    }

    protected override void Update()
    {
        HandlePreInput();
    }

    private IEnumerator fadeWhite()
    {
        float time = 0;
        // Mathf.Lerp clamps its t, so alpha reaches 0 once time passes 1 s and the loop ends.
        while (white.GetComponent<SpriteRenderer>().color.a > 0)
        {
            white.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, Mathf.Lerp(1, 0, time));
            yield return null;
            time += Time.deltaTime;
        }

        StartCoroutine(slideImages());
    }

    private IEnumerator slideImages()
    {
        // The loop stops once the front image passes x = -1; the middle image has no stop test of
        // its own.
        while (front.transform.position.x <= -1)
        {
            front.transform.position = new Vector3(front.transform.position.x + Time.deltaTime * m_speedFront, front.transform.position.y, front.transform.position.z);
            middle.transform.position = new Vector3(middle.transform.position.x + Time.deltaTime * m_speedMiddle, middle.transform.position.y, middle.transform.position.z);
            // Speeds are recomputed each frame from current positions, so each image covers 5% of
            // its remaining distance per second and slows as it nears 0. At x = -200, the speed is
            // 10 units per second.
            updateSpeed();

            yield return null;
        }

        StartCoroutine(fadeInCredits());
    }

    private IEnumerator fadeInCredits()
    {
        float time = 0;
        while (time < 1)
        {
            foreach (Text txt in m_credits)
            {
                txt.color = new Color(1f, 1f, 1f, Mathf.Lerp(0, 1, time));
            }

            yield return null;
            time += Time.deltaTime;
        }

        // From here on, the next Pause or Submit press leaves for the main menu instead of
        // skipping.
        m_cancelAnimation = true;
        StartCoroutine(FadeInMenuText());
    }

    private IEnumerator FadeInMenuText()
    {
        float time = 0;
        while (time < 1)
        {
            m_menuText.color = new Color(1f, 1f, 1f, Mathf.Lerp(0f, 1f, time));
            yield return null;
            time += Time.deltaTime;
        }
    }

    private void HandlePreInput()
    {
        // The early return keeps the same press from also re-running the skip block below.
        if (m_cancelAnimation)
        {
            if (Input.GetButtonDown("Pause") || Input.GetButtonDown("Submit"))
            {
                Application.LoadLevel(LevelHandler.GetOriginalName("MainMenu"));
                return;
            }
        }
        if (Input.GetButtonDown("Pause") || Input.GetButtonDown("Submit"))
        {
            m_cancelAnimation = true;
            // Stopping all coroutines ends whichever stage is running before the final state is
            // set directly.
            StopAllCoroutines();
            StartCoroutine(FadeInMenuText());

            foreach (Text text in m_credits)
            {
                text.color = new Color(1f, 1f, 1f, 1f);
            }

            // Zero is past the slide's -1 stop, so this is the layout the slide would end on.
            front.transform.position = Vector3.zero;
            middle.transform.position = Vector3.zero;
            white.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        }
    }

    private void updateSpeed()
    {
        m_speedFront = front.transform.position.x * -0.05f;
        m_speedMiddle = middle.transform.position.x * -0.05f;
    }
}
