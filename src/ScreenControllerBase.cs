/*
 * Base class for UI screen controllers. It finds a screen object by name under a parent and keeps
 * name-keyed lookups of the buttons, text boxes, images and game objects that a subclass
 * registers, so later calls can address those elements by name. SetupScreen must run first,
 * because it creates the dictionaries that every Register, Show, Set and click method reads. A
 * click goes from the button's listener through OnButtonClicked to the stored handler and then
 * plays a click sound. Popups announce every show and hide, and Destroy removes click listeners
 * and empties all lookups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ScreenControllerBase : GameComponentBase
{
    /// <summary>
    /// Name of the child object that SetButtonText(Button, string) searches for to find a button's
    /// label.
    /// </summary>
    private const string BUTTON_TEXT_NAME = "Text";
    protected Dictionary<string, Button>                buttonDictionary;
    protected Dictionary<string, Text>                  textBoxDictionary;
    protected Dictionary<string, Image>                 imageDictionary;
    protected Dictionary<string, GameObject>            gameObjectDictionary;
    /// <summary>
    /// Keyed by the button object rather than by its name, so a click handler is looked up through
    /// buttonDictionary first.
    /// </summary>
    private Dictionary<GameObject, UnityAction>         buttonHandlers;

    /////////////////////////////////////////////////////////////
    // PROPERTIES
    public GameObject   ScreenRootGO        { get; private set; }   // the root canvas (all screens are its children)
    public GameObject   ScreenParentGO      { get; private set; }   // the parent GO that contains the screen
    public GameObject   ScreenGO            { get; private set; }   // the actual screen GO
    public string       ScreenName          { get; private set; }   // the screen name
    /// <summary>
    /// Built in SetupScreen as "show-" plus the screen name; for example, "Shop" gives "show-Shop".
    /// </summary>
    public string       AnalyticsScreenEventName { get; private set; }
    public bool         IsPopup             { get; private set; }   // is this a popup?

    public bool IsVisible
    {
        // Uses activeSelf, so this is true even when a parent of the screen is inactive.
        get { return ScreenGO != null && ScreenGO.activeSelf; }
    }

    //--------------------------------------------------------
    public void SetupScreen(GameObject screenParentGO, GameObject screenRootGO, string screenName, bool isPopup, bool show)
    {
        IsPopup     = isPopup;

        // Fresh dictionaries on every setup, so anything registered before a second SetupScreen
        // call is forgotten, while the listeners it added stay on the buttons.
        buttonDictionary    = new Dictionary<string, Button>();
        textBoxDictionary   = new Dictionary<string, Text>();
        imageDictionary     = new Dictionary<string, Image>();
        gameObjectDictionary= new Dictionary<string, GameObject>();
        buttonHandlers      = new Dictionary<GameObject, UnityAction>();

        ScreenRootGO        = screenRootGO;
        ScreenParentGO      = screenParentGO;
        ScreenName          = screenName;
        AnalyticsScreenEventName = string.Format("show-{0}", screenName);

        // The screen is found by its name under the given parent, then set active or inactive at
        // once.
        ScreenGO            = Utils.FindGameObject(screenParentGO, screenName);
        ScreenGO.SetActive(show);
    }

    //----------------------------------------------------------
    public virtual void Show(bool show)
    {
        ScreenGO.SetActive(show);

        if(IsPopup)
        {
            // Sent on both show and hide. The popup sound below plays only on show.
            Context.Me.EventManager.SendEvent(EventId.UIPopupShownOrHidden, this, show);   // notify other controllers of this fact
            if(show)
            {
                Context.Me.EventManager.SendEvent(EventId.PlaySFX, null, "UIPopup");
            }
        }
    }

    //-------------------------------------------------------------
    public void AddButtonHandler(string buttonName, UnityAction buttonHandler)
    {
        // The button is searched under ScreenGO, so it must be a descendant of the screen.
        GameObject buttonGo = Utils.FindGameObject(ScreenGO, buttonName);

        // A second handler for the same button object is dropped with its listener, so one click
        // runs the first handler once.
        if (!buttonHandlers.ContainsKey(buttonGo))
        {
            buttonHandlers.Add(buttonGo, buttonHandler);
            // The lambda captures the name rather than the handler, so a click resolves name, then
            // object, then handler when it happens.
            buttonGo.GetComponent<Button>().onClick.AddListener(() =>
                                                        {
                                                            OnButtonClicked(buttonName);
                                                        });
        }

        // A second registration under the same name keeps the first Button and only logs an error.
        // The same object under a new name still gets a dictionary entry.
        if (!buttonDictionary.ContainsKey(buttonName))
        {
            buttonDictionary.Add(buttonName, buttonGo.GetComponent<Button>());
        }
        else
        {
            Debug.LogErrorFormat("Duplicate button found: {0}", buttonName);
        }
    }

    //------------------------------------------------------------
    private void OnButtonClicked(string buttonName)
    {
        if(buttonDictionary.ContainsKey(buttonName))
        {
            GameObject buttonGo = buttonDictionary[buttonName].gameObject;
            if(buttonHandlers.ContainsKey(buttonGo))
            {
                UnityAction handler = buttonHandlers[buttonGo];
                // The click sound plays after the handler returns, and only when a handler was
                // found.
                handler();
                Context.Me.EventManager.SendEvent(EventId.PlaySFX, null, "UIButtonClick");
            }
        }
    }

    //----------------------------------------------------------------------
    public void RegisterTextBox(string textBoxName)
    {
        RegisterTextBox(textBoxName, ScreenGO);
    }

    //----------------------------------------------------------------------
    public void RegisterTextBox(string textBoxName, GameObject parentGO)
    {
        // Unlike buttons, a duplicate text box name is ignored without any log. The first Text
        // stays, even if it came from a different parent.
        GameObject textGo = Utils.FindGameObject(parentGO, textBoxName);
        if (!textBoxDictionary.ContainsKey(textBoxName))
        {
            textBoxDictionary.Add(textBoxName, textGo.GetComponent<Text>());
        }
    }

    //----------------------------------------------------------------------
    public void RegisterImage(string imageName)
    {
        // Searched under ScreenGO only. The first registration of a name wins, silently.
        GameObject imageGO = Utils.FindGameObject(ScreenGO, imageName);
        if (!imageDictionary.ContainsKey(imageName))
        {
            imageDictionary.Add(imageName, imageGO.GetComponent<Image>());
        }
    }

    //----------------------------------------------------------------------
    public GameObject RegisterGameObject(string goName)
    {
        // The lookup runs every time, so the object returned can differ from the one already
        // stored under that name, which is kept.
        GameObject foundGO = Utils.FindGameObject(ScreenGO, goName);
        if (!gameObjectDictionary.ContainsKey(goName))
        {
            gameObjectDictionary.Add(goName, foundGO);
        }

        return foundGO;
    }

    //----------------------------------------------------------------------
    public void ToggleGameObject(string goName)
    {
        // Unregistered names log an error. A registered name whose stored object is null is
        // skipped without a log.
        if (gameObjectDictionary.ContainsKey(goName))
        {
            GameObject go = gameObjectDictionary[goName];
            if (go != null)
            {
                go.SetActive(!go.activeSelf);
            }
        }
        else
        {
            Debug.LogErrorFormat("ShowGameObject: Cannot find gameobject: {0}", goName);
        }
    }

    //----------------------------------------------------------------------
    public void ShowGameObject(string goName, bool show)
    {
        if (gameObjectDictionary.ContainsKey(goName))
        {
            GameObject go = gameObjectDictionary[goName];
            if (go != null)
            {
                go.SetActive(show);
            }
        }
        else
        {
            Debug.LogErrorFormat("ShowGameObject: Cannot find gameobject: {0}", goName);
        }
    }

    //----------------------------------------------------------------------
    public Text SetText(string textBoxName, string text)
    {
        Text textBox = null;

        // Returns null for a name that was never registered; no error is logged.
        if (textBoxDictionary.ContainsKey(textBoxName))
        {
            textBox = textBoxDictionary[textBoxName];
            textBox.text = text;
        }

        return textBox;
    }

    //----------------------------------------------------------------------
    public void ShowTextbox(string textBoxName, bool show)
    {
        if (textBoxDictionary.ContainsKey(textBoxName))
        {
            Text textBox = textBoxDictionary[textBoxName];
            if (textBox != null)
            {
                textBox.gameObject.SetActive(show);
            }
        }
        else
        {
            Debug.LogErrorFormat("ShowTextbox: Cannot find textbox: {0}", textBoxName);
        }
    }

    //----------------------------------------------------------------------
    public void SetImageFillAmount(string imageName, float amount)
    {
        Image image = null;

        // Unknown names are ignored silently, as in SetImageColor.
        if (imageDictionary.ContainsKey(imageName))
        {
            image = imageDictionary[imageName];
            image.fillAmount = amount;
        }
    }

    public void SetImageColor(string imageName, Color color)
    {
        Image image = null;

        if (imageDictionary.ContainsKey(imageName))
        {
            image = imageDictionary[imageName];
            image.color = color;
        }
    }

    //----------------------------------------------------------------------
    public void ShowButton(string buttonName, bool show)
    {
        if (buttonDictionary.ContainsKey(buttonName))
        {
            Button btn = buttonDictionary[buttonName];
            if (btn != null)
            {
                btn.gameObject.SetActive(show);
            }
        }
        else
        {
            Debug.LogErrorFormat("ShowButton: Cannot find button: {0}", buttonName);
        }
    }

    //----------------------------------------------------------------------
    public GameObject GetButtonGO(string buttonName)
    {
        GameObject buttonGO = null;

        if (buttonDictionary.ContainsKey(buttonName))
        {
            Button btn = buttonDictionary[buttonName];
            if (btn != null)
            {
                buttonGO = btn.gameObject;
            }
        }

        return buttonGO;
    }

    //-----------------------------------------------------------------------
    public void SetButtonText(string buttonName, string strText, bool ignoreEmpty = false)
    {
        if (buttonDictionary.ContainsKey(buttonName))
        {
            // With ignoreEmpty true, a null or empty string leaves the label unchanged. With it
            // false, the text is always written, even when empty.
            if(!ignoreEmpty || (ignoreEmpty && !string.IsNullOrEmpty(strText)))
            {
                SetButtonText(buttonDictionary[buttonName], strText);
            }
        }
    }

    //------------------------------------------------------------------------
    public void SetButtonEnabled(string buttonName, bool enabled)
    {
        if (buttonDictionary.ContainsKey(buttonName))
        {
            Button btn = buttonDictionary[buttonName];
            if (btn != null)
            {
                // Toggles the Button component itself, unlike SetButtonInteractable, which keeps
                // the component on and only changes whether it accepts input.
                btn.enabled = enabled;
            }
        }
    }

    //------------------------------------------------------------------------
    public void SetButtonInteractable(string buttonName, bool isInteractable)
    {
        if (buttonDictionary.ContainsKey(buttonName))
        {
            Button btn = buttonDictionary[buttonName];
            if (btn != null)
            {
                btn.interactable = isInteractable;
            }
        }
    }

    //-----------------------------------------------------------------------
    public void SetButtonText(Button button, string strText)
    {
        if (button != null)
        {
            // Finds the label by the child name "Text". Each missing piece along the way (button,
            // child or Text component) makes the call do nothing.
            GameObject textGO = Utils.FindGameObject(button.gameObject, BUTTON_TEXT_NAME);
            if (textGO != null)
            {
                Text textField = textGO.GetComponent<Text>();
                if (textField != null)
                {
                    textField.text = strText;
                }
            }
        }
    }

    //----------------------------------------------------------------------
    public void TriggerAnimation(string triggerId, UIBehaviour element)
        {
            if(element == null)
            {
                return;
            }

            Animator animator = element.gameObject.GetComponent<Animator>();
            if (animator != null)
            {
                // The element is activated only when it has an Animator, so the trigger is set on
                // an active object. Without an Animator the element is not touched at all.
                if (!element.gameObject.activeSelf)
                {
                    element.gameObject.SetActive(true);
                }

                animator.SetTrigger(triggerId);
            }
    }

    //----------------------------------------------------------------------
    public void ResetTrigger(string triggerId, UIBehaviour element)
    {
        if (element == null)
        {
            return;
        }

        Animator animator = element.gameObject.GetComponent<Animator>();
        if (animator != null)
        {
            // Same activation rule as TriggerAnimation, so resetting a trigger can make a hidden
            // element visible.
            if (!element.gameObject.activeSelf)
            {
                element.gameObject.SetActive(true);
            }

            animator.ResetTrigger(triggerId);
        }
    }

    //----------------------------------------------------------------------
    public override void Destroy()
    {
        buttonDictionary    = new Dictionary<string, Button>();
        textBoxDictionary   = new Dictionary<string, Text>();
        imageDictionary     = new Dictionary<string, Image>();
        gameObjectDictionary = new Dictionary<string, GameObject>();

        // The loop must run before buttonHandlers is replaced, since that map is the only record
        // of which buttons got listeners. RemoveAllListeners drops every listener added from code
        // on each button, not just the ones added here.
        foreach(KeyValuePair<GameObject, UnityAction> pair in buttonHandlers)
        {
            pair.Key.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        // The dictionaries are recreated rather than set to null, so Register and Show calls made
        // after Destroy still find a dictionary instead of throwing.
        buttonHandlers  = new Dictionary<GameObject, UnityAction>();
    }
}
