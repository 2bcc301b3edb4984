/*
 * Shows paged dialogue boxes on the scene's Canvas, one at a time, through a static instance set
 * in Start. CreateDialogue takes parallel lists of page texts and portrait sprite names, builds
 * the frame prefab, fills page 0 and animates it open; calling it again while a box is open just
 * advances the page. Past the last page, CloseDialogue shrinks and destroys the frame, then runs
 * the optional callback. Start must have run before CreateDialogue, as it loads the font and finds
 * the Canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class DialogueHandler : MonoBehaviour {
    #region Public Fields

    public GameObject Prefab;
    #endregion

    #region Private Fields

    private static GameObject canvas;
    private static Font font;
    private List<string> m_dialogueTexts;
    private List<string> m_dialoguePortraits;
    private int m_pageIndex = 0;
    private GameObject m_currentDialogue;
    System.Action m_dialogueCloseCallback;
    #endregion

    #region Singleton
    
    private static DialogueHandler instance = null;
    public static DialogueHandler GetInstance () {
        return instance;
    }
    
    #endregion
    
    #region Accessors/Modifiers
    
    public bool IsDialogueOpen {
        get {
            return m_currentDialogue != null;
        }
    }

    private bool IsLastPage {
        get {
            // True once the index has moved one past the final page, for example 3 for a
            // three-page list.
            return m_pageIndex == m_dialogueTexts.Count;
        }
    }

    #endregion



    #region MonoBehaviour

    void Start () {
        instance = this;
        font = Resources.Load<Font>("Fonts/PressStart2P");
        canvas = GameObject.Find("Canvas");
    }

    public void CreateDialogue ( List<string> texts, List<string> portraits) {
        CreateDialogue(texts, portraits, null);
    }
    /// <summary>
    /// portraits needs at least as many entries as texts, since both are read with the same page
    /// index.
    /// </summary>
    public void CreateDialogue ( List<string> texts, List<string> portraits, System.Action callback) {
        if( IsDialogueOpen ) {
            NextPage();
            return;
        }
        AudioHandler.Instance.PlaySound("Dialogue");
        m_dialogueCloseCallback = callback;
        m_dialogueTexts = texts;
        m_dialoguePortraits = portraits;
        m_pageIndex = 0;
        // IsDialogueOpen turns true here and stays true until the close animation finishes.
        m_currentDialogue = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/DialogFrame"));
        m_currentDialogue.transform.SetParent(canvas.transform);
        SetDialogueText();
        SetDialoguePortrait();
        StartCoroutine( ScaleUp(0.4f, 1f, 0.1f) );
        RectTransform rt = m_currentDialogue.GetComponent<RectTransform>(); 
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;
        rt.pivot = new Vector2(0.5f, 0.5f);
        rt.localScale = new Vector3(rt.localScale.x, rt.localScale.y, 1);
        // Anchors place the frame as a fixed fraction of the canvas, with zero offsets so it fills
        // exactly that area.
        rt.anchorMin = new Vector2(0.2867813f, 0.1107778f);
        rt.anchorMax = new Vector2(0.7126563f, 0.2897778f);
    }

    public void NextPage() {
        AudioHandler.Instance.PlaySound("Dialogue");
        m_pageIndex++;
        if(m_pageIndex < m_dialogueTexts.Count) {
            SetDialogueText();
            SetDialoguePortrait();
        }
        else if (IsLastPage) {
            CloseDialogue();
        }
    }

    private void SetDialogueText() {
        var text = m_currentDialogue.GetComponentInChildren<Text>();
        text.verticalOverflow = VerticalWrapMode.Overflow;
        text.font = font;
        text.text = m_dialogueTexts[m_pageIndex];
    }

    private void SetDialoguePortrait() {
        Image image =  m_currentDialogue.transform.FindChild("DialogPortrait").GetComponent<Image>();
        List<Sprite> sprites = new List<Sprite>();
        // Both atlases are loaded on every page; the first sprite whose name matches is used, and
        // no match leaves the previous sprite.
        sprites.AddRange(Resources.LoadAll<Sprite>("Textures/Characters/portraits_atlas"));
        sprites.AddRange(Resources.LoadAll<Sprite>("Textures/Characters/portraits_atlas-2"));
        foreach(var s in sprites) {
            if(s.name == m_dialoguePortraits[m_pageIndex])
            {
                image.sprite = s;
                break;
            }
        }
    }

    public void CloseDialogue() {
        StartCoroutine( ScaleDownAndDestroy(1f, 0.4f, 0.05f) );
    }

    #endregion

    #region IEnumerators

    IEnumerator ScaleUp(float fromScale, float toScale, float duration) {
        RectTransform rt = m_currentDialogue.GetComponent<RectTransform>(); 
        if( duration < 0 )  {
            duration = 1;
        }
        rt.localScale = new Vector3(1f, fromScale, 1);
        float time = 0.0f;
        if (toScale > fromScale) {
            // Mathf.Lerp clamps its factor at 1, so the scale reaches toScale exactly and the loop
            // ends; with duration 0.1 at 60 fps the factor grows about 0.17 per frame, taking
            // about 6 frames.
            while ( rt.transform.localScale.y < toScale ){
                time += Time.deltaTime / duration;
                rt.localScale = new Vector3(Mathf.Lerp(fromScale, toScale, time), Mathf.Lerp(fromScale, toScale, time), 1);
                yield return null;
            }
        }
    }

    IEnumerator ScaleDownAndDestroy(float fromScale, float toScale, float duration) {
        RectTransform rt = m_currentDialogue.GetComponent<RectTransform>(); 
        if( duration < 0 )  {
            duration = 1;
        }
        rt.localScale = new Vector3(1f, fromScale, 1);
        float time = 0.0f;
        if (toScale < fromScale) 
        {
            while( rt.transform.localScale.y > toScale ) {
                time += Time.deltaTime / duration;
                rt.localScale = new Vector3(Mathf.Lerp(fromScale, toScale, time), Mathf.Lerp(fromScale, toScale, time), 1);
                yield return null;
            }
        }

        Destroy(m_currentDialogue);
        m_currentDialogue = null;
        if(m_dialogueTexts != null) 
        {
            // Clear empties the list the caller passed in, since it was stored by reference.
            m_dialogueTexts.Clear();
            m_dialogueTexts = null;
        }
        // The callback runs after the frame is destroyed and the state cleared, so it can open a
        // new dialogue.
        if(m_dialogueCloseCallback != null)
            m_dialogueCloseCallback();
    }
    #endregion
}
