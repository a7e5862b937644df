using UnityEngine;

[System.Serializable]
public class SCR_input : MonoBehaviour
{
  // private
  private bool guiTouched;
  private bool touched;
  private Vector3 touchPoint;
  private Vector3 mousePoint;
  private SCR_main main;
  private SCR_ninjaControl player;
  private int startCD;
  private bool alive;
  private string[] keyStr;
  private int touchCD;
  private SCR_option[] defenceIcon;
  
  // public
  public Texture[] defenceIconTex;
  public int pauseCD;
  public int[] defenceAllowed = new int[3];

  /// <summary>
  /// keyStr[0..2] are the input names for defence slots 0-2 and [3] is pause. updateKey uses the
  /// same index i for the button name, the mouse button and the defence slot.
  /// </summary>
  void Awake()
  { // Called when the player is created
    // Set variables
    this.main = (SCR_main) this.GetComponent(typeof(SCR_main));
    this.keyStr = new string[4];
    // Set key strings
    this.keyStr[0] = "Defence1";
    this.keyStr[1] = "Defence2";
    this.keyStr[2] = "Defence3";
    this.keyStr[3] = "Pause";
  }

  public virtual void startUp()
  { // Prepare the playing field for a new level
    // Input stays inactive for five Update calls before it looks up the player. Update counts this
    // down once per frame, not scaled by counterMult.
    this.startCD = 5;
  }

  public virtual void setDefenceAllowed(int a, int b, int c)
  { // Set the defences permitted for a new level
    this.defenceAllowed[0] = a;
    this.defenceAllowed[1] = b;
    this.defenceAllowed[2] = c;
  }

  void Update()
  {
    if (this.alive)
    { // The level is playing
      // Check for key presses
      if (this.main.controlType != 5)
        this.updateKey();
      // Update touch input
      this.updateTouch();
    }
    else
    { // In the start up routine
      if (this.startCD > 0)
      {
        this.startCD--;
        // This runs once per start-up. If no object is tagged Player, player stays null but input
        // still goes live; updateKey and updateTouch check player before using it.
        if (this.startCD == 0)
        { // Start the level
          // Get the player's script class
          if (GameObject.FindWithTag("Player"))
            this.player = (SCR_ninjaControl) GameObject.FindWithTag("Player").GetComponent(typeof(SCR_ninjaControl));
          this.setDefenceAllowed(1, 1, 1);
          this.alive = true;
        }
      }
    }
    // Update variables
    if (this.pauseCD > 0)
      this.pauseCD--;
    if (this.touchCD > 0)
    {
      // touchCD is decremented by counterMult and clamped, so it lands on exactly 0, which
      // updateTouch tests with ==. For example, 12 with counterMult 5 goes 7, 2, 0 rather than -3.
      this.touchCD -= this.main.counterMult;
      if (this.touchCD <= 0)
        this.touchCD = 0;
    }
  }

  private void updateTouch()
  {
    // Setup plane to calculate mouse touch position
    Plane touchPlane = new Plane(Vector3.up, Vector3.zero);
    // Variables
    bool isTouchDown = false;
    bool isTouchUp = false;
    float distance = 0;
    Ray touchPos = new Ray();
    // Get the new position of the touch input
    this.mousePoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
    // In controlType 5, options are not highlighted on hover and keys are ignored; touches still
    // go through option checks below.
    if (this.main.controlType != 5)
      this.optionCycle(0);
    int guiButton = 0;
    // Is the mouse button down?
    if (Input.GetMouseButton(0))
    {
      if (!this.guiTouched)
      { // Touch began
        this.guiTouched = true;
        // This is true only on the first frame the button is held, so options and text boxes are
        // checked once per press.
        isTouchUp = true;
      }
    }
    else
    {
      if (this.guiTouched)
      { // Touch release
        this.guiTouched = false;
      }   
    }
    if (isTouchUp)
    { // Check buttons
      // A hit sets touchCD to 12, which blocks the player-control block below until it counts
      // down. That way a GUI tap does not also steer the player.
      guiButton = this.optionCycle(1);
      this.textBoxCycle(0);
    }
    // When a GUI option was hit, touched and touchPoint keep their previous values and are still
    // passed to the player.
    if (guiButton == 0)
    { // Nothing from the GUI touched
      if (this.touchCD == 0)
      { // Update player controls
        touchPos = Camera.main.ScreenPointToRay(Input.mousePosition); // Cast a ray from the touch
        // Get the intersection of the touch ray and the plane, store the distance in 'distance'
        if (touchPlane.Raycast(touchPos, out distance) && Input.GetMouseButton(0))
        { // Touch began
          if (!this.touched)
          {
            isTouchDown = true;
            this.touched = true;
          }
        }
        else
        { // Touch released
          if (this.touched)
            this.touched = false;
        }
        // Keyboard and gamepad share touch input variables, so disregard them if the player isn't using a touch screen
        if (this.main.controlType == 0)
          this.touched = true;
        
        // Update the touch point
        if (this.touched)
          this.touchPoint = touchPos.GetPoint(distance);
      }
    }
    // Update the player
    if (this.player && this.main.scene == 1)
      this.player.touchInput(this.touched, this.touchPoint);
  }

  private void updateKey()
  { // Checks the keys for key presses
    if (this.player && (Time.timeScale > 0))
    { // Do controls only if during normal operation
      // Defences
      for (int i = 0; i < 3; i++)
      { // Check each defence button
        // In controlType 0, mouse buttons 0-2 also place defences 0-2, so the left button both
        // places defence 0 and drives touch input.
        if (Input.GetButtonDown(this.keyStr[i]) || 
            (this.main.controlType == 0 && Input.GetMouseButtonDown(i)))
        { // Defence button pressed
          // This needs the value to be exactly 1, whereas updateDefenceIconState treats any
          // nonzero value as allowed.
          if (this.defenceAllowed[i] == 1)
            this.player.placeDefence(i); // Place the defence
        }
      }
    }
    // Other controls
    if (Input.GetButtonDown(this.keyStr[3]) && (this.main.scene == 1) && (this.pauseCD == 0))
    { // Pause button pressed
      SCR_level level = (SCR_level) GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_level));
      level.pauseEvent(1);
    }
  }

  /// <summary>
  /// com selects 0 highlight, 1 hit test, 2/3/4 event 0/1/2, 5 rescale. Only com 1 can return
  /// nonzero; if several options report a hit, the last one found wins.
  /// </summary>
  public virtual int optionCycle(int com)
  { // Main command for GUI options
    GameObject[] objOption = GameObject.FindGameObjectsWithTag("Option");
    int returntype = 0;
    foreach (GameObject go in objOption)
    {
      if (objOption.Length > 0)
      {
        if (com == 0)
        { // Update the display
          SCR_option op;
          op = (SCR_option) go.GetComponent(typeof(SCR_option));
          op.highlight(0, new Vector2(this.mousePoint.x, this.mousePoint.y));
        }
        if (com == 1)
        { // Check for touch
          SCR_option op;
          op = (SCR_option) go.GetComponent(typeof(SCR_option));
          int touched = op.highlight(1, new Vector2(this.mousePoint.x, this.mousePoint.y));
          if (touched > 0)
          { // touch cooldown
            returntype = touched;
            this.touchCD = 12;
          }
        }
        if (com == 2)
        { // Deactivate the buttons
          SCR_option op;
          op = (SCR_option) go.GetComponent(typeof(SCR_option));
          op.@event(0);
        }
        if (com == 3)
        { // Remove the buttons
          SCR_option op;
          op = (SCR_option) go.GetComponent(typeof(SCR_option));
          op.@event(1);
        }
        if (com == 4)
        { // Sleep the buttons
          SCR_option op;
          op = (SCR_option) go.GetComponent(typeof(SCR_option));
          op.@event(2);
        }
        if (com == 5)
        { // Update the buttons
          SCR_option op;
          op = (SCR_option) go.GetComponent(typeof(SCR_option));
          op.setScale();
        }
      }
    }
    return returntype;
  }
  public virtual void textBoxCycle(int com)
  { // Main command for text boxes
    GameObject[] objTextBox = GameObject.FindGameObjectsWithTag("TextBox");
    foreach (GameObject go in objTextBox)
    {
      if (com == 0)
      { // Update the display
        SCR_textBox te;
        te = (SCR_textBox) go.GetComponent(typeof(SCR_textBox));
        te.touched();
      }
      if (com == 1)
      { // Update the buttons
        SCR_textBox te;
        te = (SCR_textBox) go.GetComponent(typeof(SCR_textBox));
        te.setScale();
      }
    }
  }
  
  /// <summary>
  /// Every Option-tagged object must carry SCR_option. Three icons with ids 1000-1002 are placed at
  /// x 0.6, 0.76, 0.92 and y 0.125. This needs SCR_gui on this object and at least three textures
  /// in defenceIconTex.
  /// </summary>
  public virtual void createDefenceIcons()
  { // Creates and prepares the defence icons through SCR_option
    this.defenceIcon = new SCR_option[3];
    // Defence position
    Vector2 iPos = new Vector2(0.6f, 0.125f);
    Vector2 iPos2 = new Vector2(0.16f, 0);
    for (int i = 0; i < 3; i++)
    {
      // Create the option
      GameObject op = ((GameObject) Instantiate(((SCR_gui) this.GetComponent(typeof(SCR_gui))).optionObj,
        iPos, Quaternion.identity));
      this.defenceIcon[i] = (SCR_option) op.GetComponent(typeof(SCR_option));
      this.defenceIcon[i].startUp(1000 + i, "", this.defenceIconTex[i], 10, 2);
      // Next position
      iPos += iPos2;
    }
  }

  /// <summary>
  /// This requires createDefenceIcons to have run and player to be set. An allowed icon is unlocked
  /// only while orbTotal is above zero.
  /// </summary>
  public virtual void updateDefenceIconState()
  { // Update the state of the defence icons based on orb count
    if (this.main.controlType == 5)
    { // Only if the player is using the in-game GUI
      for (int i = 0; i < 3; i++)
      {
        if (this.defenceAllowed[i] != 0)
        { // This defence is permitted, check for orbs
          if (this.player.orbTotal > 0)
            this.defenceIcon[i].lockEvent(0);
          else
            this.defenceIcon[i].lockEvent(2);
        }
        else
        { // Disable this defence
          this.defenceIcon[i].lockEvent(2);
        }
      }
    }
  }

  /// <summary>
  /// com is the defence slot index; the player's result is returned unchanged.
  /// </summary>
  public virtual bool defenceIconPressed(int com)
  { // Called by an SCR_option when a defence icon is pressed
    return this.player.placeDefence(com);
  }
  
  public virtual void removeDefenceIcons()
  { // Destroy the defence icons
    for (int i = 0; i < 3; i++)
      this.defenceIcon[i].kill();
  }

  /// <summary>
  /// After this, Update restarts the start-up countdown only once startUp sets startCD again. Until
  /// then input stays idle.
  /// </summary>
  public virtual void finish()
  { // Cleanly finish the game, e.g. return to menu
    this.alive = false;
    this.player = null;
  }
}
