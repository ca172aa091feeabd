/*
 * Loads graphics, vibration and commentary options from PlayerPrefs, shows each one on a
 * SpriteText label, and pushes the graphics options into QualitySettings. Each option keeps two
 * ints: the Choice field holds the value in force, and the Level field holds the value the next
 * call to its Set method will select. Start loads both from the same saved key. The Set methods
 * change only the label, the Choice and PlayerPrefs; QualitySettings change only in ApplySettings,
 * and prefs are written to storage only in SaveSettings.
 */
using UnityEngine;

public class Settings : MonoBehaviour {
    Material[] oldMaterials;
    Material[] setMaterials;
    MeshRenderer[] allRenderers;

    /// <summary>
    /// Holds the result of the first scene search in DoBGSettings.
    /// </summary>
    GameObject[] allObjects;

    public UIPanel gameSettings;
    public UIPanel performanceSettings;
    public UIPanel soundSettings;

    public SpriteText aaText;
    public SpriteText maxTexText;
    public SpriteText anisoText;
    public SpriteText pixelText;
    public SpriteText bgText;
    public SpriteText vibText;
    public SpriteText comText;

    /// <summary>
    /// Defaults used when no key is saved: anisotropy 2 (Forced), and 1 (enabled) for pixel lights,
    /// backgrounds, vibration and commentary. AA and texture size default to 0.
    /// </summary>
    private int anisoTropyLevel = 2;
    private int anisoChoice = 2;
    private int pixelLevel = 1;
    private int pixelChoice = 1;
    private int bgLevel = 1;
    private int bgChoice = 1;
    private int vibLevel = 1;
    private int comLevel = 1;

    /// <summary>
    /// Static, so other classes can read the current vibration and commentary choices without a
    /// Settings reference.
    /// </summary>
    public static int vibChoice = 1;
    public static int comChoice = 1;
    bool settingsDismissed = false;

    int aaLevel;
    int aaChoice;
    int maxTexLevel;
    int maxTexChoice;

    public AudioSource messageTone;
    /// <summary>
    /// Static copy of messageTone. It is set only when a tone is assigned, so a Settings object
    /// without one leaves any earlier copy in place.
    /// </summary>
    public static AudioSource messageToneSet;

    public UITextField defaultNameEntry;

    void Start()
    {
        if (messageTone)
        {
            messageToneSet = messageTone;
        }

        // Fills the name field with the stored Default Name, but only when both the key and the
        // field exist.
        if (PlayerPrefs.HasKey("Default Name") && defaultNameEntry)
        {
            defaultNameEntry.Text = PlayerPrefs.GetString("Default Name");
        }

        // get saved settings from PlayerPrefs and save them to AAlevel and AAChoice
        if (PlayerPrefs.HasKey("AALevel"))
        {
            // Level and Choice start equal, so the first call to each Set method re-selects the
            // saved value, and only later calls move on.
            aaLevel = PlayerPrefs.GetInt("AALevel");
            aaChoice = PlayerPrefs.GetInt("AALevel");
        }

        // same thing for textures
        if (PlayerPrefs.HasKey("TexLevel"))
        {
            maxTexLevel = PlayerPrefs.GetInt("TexLevel");
            maxTexChoice = PlayerPrefs.GetInt("TexLevel");
        }

        // same thing for aniso
        if (PlayerPrefs.HasKey("AnisoLevel"))
        {
            anisoTropyLevel = PlayerPrefs.GetInt("AnisoLevel");
            anisoChoice = PlayerPrefs.GetInt("AnisoLevel");
        }

        // same thing for pixel lights
        if (PlayerPrefs.HasKey("PixelLevel"))
        {
            pixelLevel = PlayerPrefs.GetInt("PixelLevel");
            pixelChoice = PlayerPrefs.GetInt("PixelLevel");
        }

        // same thing for backgrounds
        if (PlayerPrefs.HasKey("BGLevel"))
        {
            bgLevel = PlayerPrefs.GetInt("BGLevel");
            bgChoice = PlayerPrefs.GetInt("BGLevel");
        }

        // and vibration
        if (PlayerPrefs.HasKey("VibLevel"))
        {
            vibLevel = PlayerPrefs.GetInt("VibLevel");
            vibChoice = PlayerPrefs.GetInt("VibLevel");
        }
        else
        {
            // set it to a default
            PlayerPrefs.SetInt("VibLevel", 1);
        }

        // and commentary
        if (PlayerPrefs.HasKey("ComLevel"))
        {
            comLevel = PlayerPrefs.GetInt("ComLevel");
            comChoice = PlayerPrefs.GetInt("ComLevel");
        }
        else
        {
            // set it to a default
            PlayerPrefs.SetInt("ComLevel", 1);
        }



        // A saved value outside the listed cases leaves the label text unchanged.
        switch (aaLevel)
        {
            case 0:
                aaText.Text = "AA Disabled";
                break;
            case 1:
                aaText.Text = "AA Enabled";
                break;
        }

        switch (maxTexLevel)
        {
            case 0:
                maxTexText.Text = "Full Size";
                break;
            case 1:
                maxTexText.Text = "Half Size";
                break;
            case 2:
                maxTexText.Text = "Quarter Size";
                break;
        }

        switch (anisoTropyLevel)
        {
            case 0:
                anisoText.Text = "Disabled";
                break;
            case 1:
                anisoText.Text = "On";
                break;
            case 2:
                anisoText.Text = "Forced";
                break;
        }

        // The background label is set only inside this pixelText check, so without pixelText it
        // keeps its default text.
        if (pixelText)
        {
            if (pixelLevel == 0)
            {
                pixelText.Text = "Pixel Lights Disabled";
            }
            if (pixelLevel == 1)
            {
                pixelText.Text = "Pixel Lights Enabled";
            }

            if (bgLevel == 0)
            {
                bgText.Text = "Backgrounds Disabled";
            }

            if (bgLevel == 1)
            {
                bgText.Text = "Backgrounds Enabled";
            }
        }

        switch (vibLevel)
        {
            case 0:
                vibText.Text = "Vibration Off";
                break;
            case 1:
                vibText.Text = "Vibration On";
                break;
        }

        switch (comLevel)
        {
            case 0:
                comText.Text = "Commentary Off";
                break;
            case 1:
                comText.Text = "Commentary On";
                break;
        }


        // apply settings
        ApplySettings();
    }

    void Update()
    {
        if (Application.loadedLevel == 0)
        {  
        }

        if (defaultNameEntry)
        {
            // Registers MyCommitDelegate on the name field every frame, so committed text is
            // stored under Default Name.
            defaultNameEntry.SetCommitDelegate(MyCommitDelegate);
        }
    }

    // the functions that control the settings
    void QuitGame()
    {
        // Application.Quit has no effect when running in the editor.
        Application.Quit();
    }

    void SetAA()
    {
        MessageHandlerGUI mhg = GetComponent<MessageHandlerGUI>();
  
        // if AA is on already, turn off on button press
        switch (aaLevel)
        {         
            // Case 0 selects AA off and sets up the next call to turn it on; case 1 does the
            // reverse. The new value is saved to PlayerPrefs but takes effect only after
            // ApplySettings.
            case 0:     
                mhg.SendMessage("No Anti-Aliasing, the fastest setting", true);    
                aaText.Text = "AA Disabled";
                // set choice
                aaChoice = 0;
                // set level
                aaLevel = 1;

                // save the settings
                PlayerPrefs.SetInt("AALevel", 0);
                
                break;

                // otherwise enable AA
            case 1:
                mhg.SendMessage("Antialiasing, looks better but slower (May depend on your device)", true);

                aaText.Text = "AA Enabled";
                // set choice
                aaChoice = 1;
                // set level
                aaLevel = 0;

                // save the settings
                PlayerPrefs.SetInt("AALevel", 1);

                break;
        }
    }
    // the functions that control the settings
    void SetMaxTex()
    {
        MessageHandlerGUI mhg = GetComponent<MessageHandlerGUI>();
        // Cycles 0 → 1 → 2 → 0: each case applies its own value and sets the Level to the next
        // one. The values stand for full, half and quarter size textures.
        switch (maxTexLevel)
        {
            case 0:
                mhg.SendMessage("Full Size Textures, for plenty of video ram", true);
                maxTexText.Text = "Full Size";
                // set level
                maxTexLevel = 1;
                maxTexChoice = 0;
                // save the settings
                PlayerPrefs.SetInt("TexLevel", 0);
                break;

            case 1:

                mhg.SendMessage("Half Size Textures, might run a bit better", true);
                maxTexText.Text = "Half Size";
                maxTexLevel = 2;
                maxTexChoice = 1;
                PlayerPrefs.SetInt("TexLevel", 1);

                break;

            case 2:
                mhg.SendMessage("Quarter Size Textures, hmmph", true);
                maxTexText.Text = "Quarter Size";
                maxTexLevel = 0;
                maxTexChoice = 2;
                PlayerPrefs.SetInt("TexLevel", 2);

                break;


        }
    }

    void SetAnisoLevel()
    {
        MessageHandlerGUI mhg = GetComponent<MessageHandlerGUI>();
        // Same three-step cycle as SetMaxTex, over disabled, on and forced filtering.
        switch (anisoTropyLevel)
        {
            case 0:
                mhg.SendMessage("Anisotropic Filtering disabled, textures may not look good", true);
                anisoText.Text = "Disabled";
                anisoTropyLevel = 1;
                anisoChoice = 0;
                PlayerPrefs.SetInt("AnisoLevel", 0);
                break;

            case 1:

                mhg.SendMessage("Anisotropic Filtering enabled, should do an ok job", true);
                anisoText.Text = "On";
                anisoTropyLevel = 2;
                anisoChoice = 1;
                PlayerPrefs.SetInt("AnisoLevel", 1);

                break;

            case 2:

                mhg.SendMessage("Anisotropic Filtering Forced, pretty but maybe slow", true);
                anisoText.Text = "Forced";
                anisoTropyLevel = 0;
                anisoChoice = 2;
                PlayerPrefs.SetInt("AnisoLevel", 2);

                break;
        }
    }


    void SetPixelLevel()
    {
        // Does nothing when pixelText is missing, so this setting cannot change without its label.
        if (pixelText)
        {
            switch (pixelLevel)
            {
                case 0:
                    pixelText.Text = "Pixel Lights Disabled";
                    MessageHandlerGUI mhg = GetComponent<MessageHandlerGUI>();
                    mhg.SendMessage("No fancy lights", true);
                    pixelChoice = 0;
                    pixelLevel = 1;
                    PlayerPrefs.SetInt("PixelLevel", 0);
                    break;

                case 1:
                    pixelText.Text = "Pixel Lights Enabled";
                    MessageHandlerGUI mhg2 = GetComponent<MessageHandlerGUI>();
                    mhg2.SendMessage("Fancy lights", true);
                    pixelChoice = 1;
                    pixelLevel = 0;
                    PlayerPrefs.SetInt("PixelLevel", 1);
                    break;
            }
        }
    }

    /// <summary>
    /// Two-state toggle like SetAA. The Choice reaches the scene only through DoBGSettings, called
    /// from ApplySettings.
    /// </summary>
    void SetBGLevel()
    {
        switch (bgLevel)
        {
            case 0:
                bgText.Text = "Backgrounds Disabled";
                MessageHandlerGUI mhg = GetComponent<MessageHandlerGUI>();
                mhg.SendMessage("You miss out on those fancy backgrounds", true);

                bgChoice = 0;
                bgLevel = 1;
                PlayerPrefs.SetInt("BGLevel", 0);

                break;

            case 1:
                bgText.Text = "Backgrounds Enabled";
                MessageHandlerGUI mhg2 = GetComponent<MessageHandlerGUI>();
                mhg2.SendMessage("Pretty things are there", true);

                bgChoice = 1;
                bgLevel = 0;
                PlayerPrefs.SetInt("BGLevel", 1);

                break;
        }
    }

    /// <summary>
    /// Vibration and commentary reach other code only through the static vibChoice and comChoice,
    /// which change as soon as these methods run; ApplySettings does not use them.
    /// </summary>
    void SetVibLevel()
    {
        switch (vibLevel)
        {
            case 0:
                vibText.Text = "Vibration Off";
                MessageHandlerGUI mhg = GetComponent<MessageHandlerGUI>();
                mhg.SendMessage("Vibration effects are no longer", true);
                vibChoice = 0;
                vibLevel = 1;
                PlayerPrefs.SetInt("VibLevel", 0);

                break;

            case 1:
                vibText.Text = "Vibration On";
                MessageHandlerGUI mhg2 = GetComponent<MessageHandlerGUI>();
                mhg2.SendMessage("Vibration effects conspire to annoy", true);

                vibChoice = 1;
                vibLevel = 0;
                PlayerPrefs.SetInt("VibLevel", 1);

                break;
        }
    }

    /// <summary>
    /// Same toggle as SetVibLevel, for commentary, saved under ComLevel.
    /// </summary>
    void SetComLevel()
    {
        switch (comLevel)
        {
            case 0:
                comText.Text = "Commentary Off";
                MessageHandlerGUI mhg = GetComponent<MessageHandlerGUI>();
                mhg.SendMessage("The game will now shut the hell up", true);
                comChoice = 0;
                comLevel = 1;
                PlayerPrefs.SetInt("ComLevel", 0);
                break;

            case 1:
                comText.Text = "Commentary On";
                MessageHandlerGUI mhg2 = GetComponent<MessageHandlerGUI>();
                mhg2.SendMessage("I see you like to read", true);
                comChoice = 1;
                comLevel = 0;
                PlayerPrefs.SetInt("ComLevel", 1);

                break;
        }
    }



void SaveSettings()
    {
        // Writes every pending PlayerPrefs change to storage, including those from the Set methods
        // and the name field.
        PlayerPrefs.Save();
        MessageHandlerGUI mhg = GetComponent<MessageHandlerGUI>();
        mhg.SendMessage("Settings saved", true);
    }

    // apply settings
    void ApplySettings()
    {
        // if antialiasing enabled, set it
        if (aaChoice == 0)
        {
            // AA uses 2 samples when on; any nonzero aaChoice counts as on.
            QualitySettings.antiAliasing = 0;
        }
        else
        {
            QualitySettings.antiAliasing = 2;
        }

        // same thing for texture limit
        switch (maxTexChoice)
        {
            // masterTextureLimit drops that many mip levels: 1 halves each texture's size and 2
            // quarters it. Values outside 0–2 leave the current limit.
            case 0:
                QualitySettings.masterTextureLimit = 0;
                break;
            case 1:
                QualitySettings.masterTextureLimit = 1;
                break;
            case 2:
                QualitySettings.masterTextureLimit = 2;
                break;
        }

        // aniso
        switch (anisoChoice)
        {
            // 0, 1 and 2 map to disabled, enabled and forced anisotropic filtering.
            case 0:
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
                break;
            case 1:
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
                break;
            case 2:
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
                break;
        }

        // and realtime lights
        if (pixelChoice == 0)
        {
            // Any nonzero pixelChoice allows one per-pixel light.
            QualitySettings.pixelLightCount = 0;
        }
        else
        {
            QualitySettings.pixelLightCount = 1;
        }

        // and backgrounds
        DoBGSettings(bgChoice);


        MessageHandlerGUI mhg = GetComponent<MessageHandlerGUI>();
        mhg.SendMessage("Settings applied", true);
    }

    /// <summary>
    /// Shows background objects when backgroundChoice is above zero and hides them otherwise.
    /// </summary>
    void DoBGSettings(int backgroundChoice)
    {
        // Finds every active GameObject in the scene on the first call and keeps them, so objects
        // switched off here are found again.
        if (allObjects == null)
        {
            allObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        }
        // Objects created after the first call are not in the stored array, so they are never
        // toggled.
        foreach (GameObject go in allObjects)
        {
            // Objects whose names start with BG_ are switched together with all their children.
            if (go.name.StartsWith("BG_"))
            {
                if (backgroundChoice > 0)
                {
                    go.SetActiveRecursively(true);
                }
                else
                {
                    go.SetActiveRecursively(false);
                }
            }

            // The object named exactly Vector Square is switched on its own, and its children's
            // active flags are left as they are.
            if (go.name == "Vector Square")
            {
                if (backgroundChoice > 0)
                {
                    go.active = true;
                }
                else
                {
                    go.active = false;
                }
            }
        }
    }

    /// <summary>
    /// Stores the committed text under Default Name; it reaches storage with the next PlayerPrefs
    /// save.
    /// </summary>
    private void MyCommitDelegate(IKeyFocusable field)
    {
        PlayerPrefs.SetString("Default Name", field.Content);
    }
}
