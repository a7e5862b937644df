/*
 * Several Unity MonoBehaviour components, each driving one short-lived menu or effect element. The
 * menu option takes a type and id in startUp that fix its size, palette, sound and hit box. It
 * fades in, tracks the pointer through highlight and flashes on a press, then reports to SCR_gui
 * and SCR_input. It fades out before asking SCR_main to destroy it. The particle, points,
 * lightning, scrap and screen-flash components each step a small per-frame state machine and hand
 * their GameObject to SCR_main.destroyObj when done. The orb holder instantiates three orbs,
 * spaces and spins them in updatePos, and starts or bursts each through its appear method.
 */
using System;

[Serializable]
public class SCR_ninjaSetup : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject powerOrbHolderObj;
    public UnityEngine.GameObject spotLightObj;
    public UnityEngine.Texture spotLightDimTex;
    public UnityEngine.Texture texBody;
    public UnityEngine.Texture texCoat;
    public UnityEngine.Texture texKatana;
    public UnityEngine.GameObject moveIconObj;
}

[Serializable]
public class SCR_option : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// The three components below are all read from the single object tagged Main in startUp; every
    /// later call on them assumes startUp has run.
    /// </summary>
    private SCR_main main;
    private SCR_gui gui;
    private SCR_input input;
    /// <summary>
    /// Copied from SCR_main in startUp and multiplied into every alpha and flash step, so those
    /// fades advance per Update call rather than per second.
    /// </summary>
    private int counterMult;
    private UnityEngine.Rect hitBox;
    private UnityEngine.GameObject text;
    private float alpha;
    /// <summary>
    /// Starts at 1 while alpha starts at 0, so every option fades in on its first frames; kill sets
    /// it to 0 to fade out.
    /// </summary>
    private float alphaTarget = 1f;
    private float alphaSpeed = 0.08f;
    private float alphaMult = 1f;
    private bool isActive;
    private int id;
    /// <summary>
    /// Decides what a finished press does: true calls input.optionCycle(3); false calls
    /// optionCycle(4) and re-applies the lock colour so the option stays usable.
    /// </summary>
    private bool killAll = true;
    private int type;
    private bool hasText = true;
    private bool highlighted;
    private float flashCounter;
    private float flashSpeed;
    private bool fading;
    /// <summary>
    /// Only 0 lets highlight react to the pointer; 2 also selects the grey entry of colourArray,
    /// while any other non-zero value blocks input but keeps the normal colour.
    /// </summary>
    private int locked;
    /// <summary>
    /// highlight returns shineType + 1 on a press, so types 2 and 3 report 2 and all other types
    /// report 1.
    /// </summary>
    private int shineType;
    private float offsetMultBase;
    private float offsetMult;
    private int soundType;
    /// <summary>
    /// Entry 0 is the normal colour, 1 the highlighted or pressed colour, and 2 the locked colour;
    /// setColour indexes it directly.
    /// </summary>
    private UnityEngine.Vector3[] colourArray = new UnityEngine.Vector3[3];
    private UnityEngine.Vector3 colour;
    private UnityEngine.Vector2 scaleBase;
    private UnityEngine.Vector2 scaleDefault;
    private float scale = 1f;
    /// <summary>
    /// Fraction of the drawn size that counts for pointer hits; types that never set it keep (0, 0)
    /// and get a hit box with no area.
    /// </summary>
    private UnityEngine.Vector2 hitBoxMult;

    /// <summary>
    /// Fills in every type-specific setting before calling setScale, which needs scaleBase,
    /// hitBoxMult and offsetMultBase to be final. The text label and starting colour come last
    /// because setColour touches the label.
    /// </summary>
    public virtual void startUp(int i, string txt, UnityEngine.Texture tex, int t, int l)
    {
        this.id = i;
        this.type = t;
        this.locked = l;
        UnityEngine.GameObject mainObj = UnityEngine.GameObject.FindWithTag("Main");
        this.main = (SCR_main)mainObj.GetComponent(typeof(SCR_main));
        this.gui = (SCR_gui)mainObj.GetComponent(typeof(SCR_gui));
        this.input = (SCR_input)mainObj.GetComponent(typeof(SCR_input));
        this.guiTexture.texture = tex;
        this.counterMult = this.main.counterMult;
        // Non-negative types get a grey and gold palette, negative types a brown one; type 10 then
        // darkens only its locked entry to 0.15.
        if (this.type >= 0)
        {
            this.colourArray = new UnityEngine.Vector3[]
                {
                    new UnityEngine.Vector3(0.5f, 0.5f, 0.5f), 
                    new UnityEngine.Vector3(0.745f, 0.706f, 0.329f), 
                    new UnityEngine.Vector3(0.35f, 0.35f, 0.35f)
                };
            if (this.type == 10)
            {
                this.colourArray[2] = new UnityEngine.Vector3(0.15f, 0.15f, 0.15f);
            }
        }
        else
        {
            this.colourArray = new UnityEngine.Vector3[]
                {
                    new UnityEngine.Vector3(0.423f, 0.365f, 0.286f), 
                    new UnityEngine.Vector3(0.62f, 0.459f, 0.209f), 
                    new UnityEngine.Vector3(0.35f, 0.35f, 0.35f)
                };
        }
        // Type 0 is the text button: 400 wide with height 0.232 of that, 92.8 before resMult.
        if (this.type == 0)
        {
            this.scaleBase.x = 400f;
            this.scaleBase.y = this.scaleBase.x * 0.232f;
            this.hitBoxMult = new UnityEngine.Vector2(0.85f, 0.55f);
            this.flashSpeed = 0.05f;
            this.offsetMultBase = 100f;
            this.soundType = 0;
            // These ids leave the other options alive after a press.
            if (this.id == 25 || this.id == 26 || this.id == 27 || this.id == 301)
            {
                this.killAll = false;
            }
            // For ids below 300 that are 100 or more, or are 60 or 61, only the width is cut to
            // 240. The height was already worked out from 400, so such a button is 240 by 92.8.
            if (this.id < 300)
            {
                if (this.id >= 100 || this.id == 60 || this.id == 61)
                {
                    this.scaleBase.x = 240f;
                    this.killAll = false;
                }
            }
            // Ids 40, 31 and 60 use sound 1, and 301 is then forced to sound 2; all other type 0
            // ids keep sound 0.
            if (this.id != 40)
            {
                if (this.id != 31)
                {
                    if (this.id == 60)
                    {
                        this.soundType = 1;
                    }
                }
                else
                {
                    this.soundType = 1;
                }
            }
            else
            {
                this.soundType = 1;
            }
            if (this.id == 301)
            {
                this.soundType = 2;
            }
        }
        if (this.type == 1)
        {
            this.scaleBase = new UnityEngine.Vector2(150f, 150f);
            this.hitBoxMult = new UnityEngine.Vector2(0.7f, 0.7f);
            this.hasText = false;
            this.flashSpeed = 0.05f;
            this.soundType = 0;
        }
        // Types 2 and 3 are the paired arrows of highlight: 120 square, a faster flash and a shine
        // return of 2. Only ids 41, 42 and 30 still clear other options on a press.
        if (this.type == 2 || this.type == 3)
        {
            this.scaleBase.x = 120f;
            this.scaleBase.y = this.scaleBase.x * 1f;
            this.hitBoxMult = new UnityEngine.Vector2(0.7f, 0.7f);
            this.hasText = false;
            this.flashSpeed = 0.2f;
            this.offsetMultBase = 90f;
            this.shineType = 1;
            this.soundType = 2;
            // Shifts the object 0.1 along z, which changes its draw order among the other GUI
            // elements.
            float newZ = this.transform.position.z + 0.1f;
            UnityEngine.Vector3 pos = this.transform.position;
            pos.z = newZ;
            this.transform.position = pos;
            if (this.id != 41 && this.id != 42 && this.id != 30)
            {
                this.killAll = false;
            }
        }
        if (this.type == 4)
        {
            this.scaleBase = new UnityEngine.Vector2(100f, 100f);
            this.hitBoxMult = new UnityEngine.Vector2(0.7f, 0.7f);
            this.killAll = false;
            this.hasText = false;
            this.flashSpeed = 0.1f;
            this.soundType = 2;
        }
        // Type 5 never sets hitBoxMult, so its hit box has zero width and height and highlight can
        // never find the pointer inside it; id 99 is drawn larger at 360.
        if (this.type == 5)
        {
            this.scaleBase = new UnityEngine.Vector2(250f, 250f);
            this.killAll = false;
            this.hasText = false;
            if (this.id == 99)
            {
                this.scaleBase = new UnityEngine.Vector2(360f, 360f);
            }
        }
        // Type 6 also leaves hitBoxMult at zero. Ids 200 to 202 are 270 by 135, and 202 becomes
        // 405 by 202.5. Ids 210 to 212 are 457 by 86, and 212 becomes 685.5 by 129.
        if (this.type == 6)
        {
            this.killAll = false;
            this.hasText = false;
            this.soundType = 2;
            this.flashSpeed = 0.1f;
            if (this.id == 200 || this.id == 201 || this.id == 202)
            {
                this.scaleBase.x = 270f;
                this.scaleBase.y = this.scaleBase.x * 0.5f;
                if (this.id == 202)
                {
                    this.scaleBase = this.scaleBase * 1.5f;
                }
            }
            if (this.id == 210 || this.id == 211 || this.id == 212)
            {
                this.scaleBase = new UnityEngine.Vector2(457f, 86f);
                if (this.id == 212)
                {
                    this.scaleBase = this.scaleBase * 1.5f;
                }
            }
            // Ids 201 and 211 fade at 0.004 per step, about 250 steps from 0 to 1, and kill keeps
            // that slow speed for their fade-out.
            if (this.id == 201 || this.id == 211)
            {
                this.alphaSpeed = 0.004f;
            }
        }
        if (this.type == 7)
        {
            this.scaleBase = new UnityEngine.Vector2(320f, 160f);
            this.hitBoxMult = new UnityEngine.Vector2(0.7f, 0.8f);
            this.killAll = false;
            this.hasText = false;
            this.soundType = 2;
            this.flashSpeed = 0.1f;
        }
        if (this.type == 10)
        {
            this.scaleBase = new UnityEngine.Vector2(192f, 192f);
            this.hitBoxMult = new UnityEngine.Vector2(0.75f, 0.75f);
            this.killAll = false;
            this.hasText = false;
            // A soundType of -1 skips playMenuSound in highlight.
            this.soundType = -1;
            this.flashSpeed = 0.05f;
        }
        // Must follow the type blocks, since the hit box and pixel inset are built from the
        // settings chosen above.
        this.setScale();
        if (this.hasText)
        {
            // The label sits 0.005 above the option's own position and starts yellow, matching
            // colour 0.
            this.text = this.gui.createText(txt, new UnityEngine.Vector2(this.transform.position.x, this.transform.position.y + 0.005f), new UnityEngine.Vector2(0f, 0f), (UnityEngine.Transform)null, new UnityEngine.Vector2(0.13f, 0.13f), "middle", "yellow", 0f, 1, 20);
        }
        if (this.locked == 2)
        {
            this.setColour(2);
        }
        else
        {
            this.setColour(0);
        }
        this.displayColour();
    }

    /// <summary>
    /// Re-applies the normal or locked colour after a lock change. It does not clear highlighted,
    /// so the next pointer move off the box calls setColour(0) again.
    /// </summary>
    public virtual void lockEvent(int com)
    {
        this.locked = com;
        if (this.locked == 2)
        {
            this.setColour(2);
        }
        else
        {
            this.setColour(0);
        }
    }

    /// <summary>
    /// The object's x and y are treated as screen fractions. At (0.5, 0.5) on 1280 by 720 with
    /// resMult 1, a type 0 button gets a hit box of 340 by 51.04 centred on (640, 360), so xMin is
    /// 470 and yMin is 334.48.
    /// </summary>
    public virtual void setScale()
    {
        float w = (float)UnityEngine.Screen.width;
        float h = (float)UnityEngine.Screen.height;
        float r = this.main.resMult;
        this.scaleDefault = this.scaleBase * r;
        // offsetMult keeps its previous value, 0 unless set before, when offsetMultBase is not
        // positive.
        if (this.offsetMultBase > 0)
        {
            this.offsetMult = this.offsetMultBase * r;
        }
        UnityEngine.Vector2 hitBoxSize = new UnityEngine.Vector2(this.scaleDefault.x * this.hitBoxMult.x, this.scaleDefault.y * this.hitBoxMult.y);
        UnityEngine.Vector2 screenPos = new UnityEngine.Vector2(this.transform.position.x * w, this.transform.position.y * h);
        this.hitBox = new UnityEngine.Rect(screenPos.x - hitBoxSize.x * 0.5f, screenPos.y - hitBoxSize.y * 0.5f, hitBoxSize.x, hitBoxSize.y);
        // The inset is centred on the object; the x term (scale - 1) * offsetMult moves it
        // sideways only when scale differs from 1.
        this.guiTexture.pixelInset = new UnityEngine.Rect(this.scaleDefault.x * this.scale * -0.5f + (this.scale - 1f) * this.offsetMult, this.scaleDefault.y * this.scale * -0.5f, this.scaleDefault.x * this.scale, this.scaleDefault.y * this.scale);
    }

    /// <summary>
    /// Alpha is stepped only while it differs from its target, and the flash only while its counter
    /// is positive, so an idle option does nothing per frame.
    /// </summary>
    public virtual void Update()
    {
        if (this.alpha != this.alphaTarget)
        {
            this.updateAlpha();
        }
        if (this.flashCounter > 0)
        {
            this.updateFlash();
        }
    }

    private void flash()
    {
        // A counter of 1 makes displayColour add 0.5 to each channel, and updateFlash winds this
        // down to 0.
        this.flashCounter = 1f;
        this.displayColour();
        if (this.hasText)
        {
            ((SCR_text)this.text.GetComponent(typeof(SCR_text))).updateColour("white");
        }
    }

    private void updateFlash()
    {
        // With flashSpeed 0.05 and counterMult 1, the flash lasts 20 Update calls; 0.2 for the
        // arrow types takes 5.
        this.flashCounter -= this.flashSpeed * this.counterMult;
        if (this.flashCounter <= 0)
        {
            this.flashCounter = 0;
            // The action for this id is reported only once the flash has finished, not at the
            // moment of the press.
            this.gui.optionAction(this.id);
            if (this.killAll)
            {
                this.input.optionCycle(3);
            }
            else
            {
                this.input.optionCycle(4);
                // Options that survive the press get their lock colour back in place of the
                // pressed colour.
                this.lockEvent(this.locked);
            }
        }
        this.displayColour();
    }

    private void updateAlpha()
    {
        // Fading in at 0.08 per step with counterMult 1 takes 13 calls, since 12 steps reach only
        // 0.96 and MoveTowards clamps the last one.
        this.alpha = UnityEngine.Mathf.MoveTowards(this.alpha, this.alphaTarget, this.alphaSpeed * this.counterMult);
        if (this.alpha == this.alphaTarget)
        {
            // Reaching full alpha is the only place that makes an option respond to highlight
            // after startUp; reaching zero destroys it through SCR_main.
            if (this.alphaTarget == 1f)
            {
                this.isActive = true;
            }
            if (this.alphaTarget == 0)
            {
                this.main.destroyObj(this.gameObject);
            }
        }
        this.displayColour();
    }

    private void displayColour()
    {
        // Channels can exceed 1 during a flash: the gold highlight 0.745 becomes 1.245 at the
        // start.
        float flashAdd = this.flashCounter * 0.5f;
        UnityEngine.Vector3 displayColour = new UnityEngine.Vector3(this.colour.x + flashAdd, this.colour.y + flashAdd, this.colour.z + flashAdd);
        // Alpha is halved, so a fully faded-in option is drawn at 0.5.
        this.guiTexture.color = new UnityEngine.Color(displayColour.x, displayColour.y, displayColour.z, this.alpha * 0.5f);
    }

    private void setColour(int com)
    {
        // com indexes colourArray, so it must be 0, 1 or 2.
        this.colour = this.colourArray[com];
        if (this.hasText)
        {
            // Colour 2, locked, leaves the label's colour unchanged.
            if (com == 0)
            {
                ((SCR_text)this.text.GetComponent(typeof(SCR_text))).updateColour("yellow");
            }
            if (com == 1)
            {
                ((SCR_text)this.text.GetComponent(typeof(SCR_text))).updateColour("white");
            }
        }
        this.displayColour();
    }

    /// <summary>
    /// com 0 updates hover colouring and com 1 handles a press. The result is 0 unless a press is
    /// accepted, then shineType + 1. Nothing happens until the fade-in has set isActive or while
    /// locked is non-zero.
    /// </summary>
    public virtual int highlight(int com, UnityEngine.Vector2 mPoint)
    {
        int result = 0;
        if (this.isActive)
        {
            if (this.locked == 0)
            {
                bool inside = false;
                // All four tests are strict, so a point exactly on an edge of the hit box counts
                // as outside.
                if (mPoint.x > this.hitBox.xMin)
                {
                    if (mPoint.x < this.hitBox.xMax)
                    {
                        if (mPoint.y > this.hitBox.yMin)
                        {
                            if (mPoint.y < this.hitBox.yMax)
                            {
                                inside = true;
                            }
                        }
                    }
                }
                if (com == 0)
                {
                    if (inside)
                    {
                        // The highlighted flag makes colour changes happen only on entering or
                        // leaving the box, not on every call.
                        if (!this.highlighted)
                        {
                            this.highlighted = true;
                            this.setColour(1);
                        }
                    }
                    else
                    {
                        if (this.highlighted)
                        {
                            this.setColour(0);
                            this.highlighted = false;
                        }
                    }
                }
                if (com == 1)
                {
                    if (inside)
                    {
                        bool pressOption = true;
                        if (this.type == 0)
                        {
                            string newText = null;
                            // Ids 25, 26 and 27 ask SCR_main for their new label through
                            // arrowPress with direction 1 and show the returned string.
                            if (this.id == 25)
                            {
                                newText = this.main.arrowPress(this.id, 1);
                                this.updateText(newText);
                            }
                            if (this.id == 26)
                            {
                                newText = this.main.arrowPress(this.id, 1);
                                this.updateText(newText);
                            }
                            if (this.id == 27)
                            {
                                newText = this.main.arrowPress(this.id, 1);
                                this.updateText(newText);
                            }
                        }
                        if (this.type == 2 || this.type == 3)
                        {
                            // Type 2 passes -1 and type 3 passes +1; only ids 50 and 51 forward
                            // this to the SCR_menu on the object tagged GameController.
                            int dir = -1;
                            if (this.type == 3)
                            {
                                dir = 1;
                            }
                            if (this.id == 50 || this.id == 51)
                            {
                                ((SCR_menu)UnityEngine.GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).arrowPress(this.id, dir);
                            }
                        }
                        if (this.type == 10)
                        {
                            // A type 10 option asks SCR_input whether the press counts, passing
                            // its id minus 1000. Id 1003, for example, passes 3.
                            pressOption = this.input.defenceIconPressed(this.id - 1000);
                        }
                        // The sound plays before pressOption is checked, so a type 10 press that
                        // is refused still plays nothing only because its soundType is -1.
                        if (this.soundType >= 0)
                        {
                            this.main.playMenuSound(this.soundType);
                        }
                        if (pressOption)
                        {
                            // Clearing isActive stops a second press or hover from being handled
                            // while the flash runs.
                            this.isActive = false;
                            this.setColour(1);
                            result = this.shineType + 1;
                            this.flash();
                            this.input.optionCycle(2);
                            // Sets SCR_input's pauseCD to 20 alongside optionCycle(2) at the
                            // moment of the press.
                            this.input.pauseCD = 20;
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// com 0 deactivates and com 1 kills, but both leave types 4 and 10 untouched. com 2
    /// reactivates any option that is not fading out.
    /// </summary>
    public virtual void @event(int com)
    {
        if (com == 0 && this.type != 4 && this.type != 10)
        {
            this.isActive = false;
        }
        if (com == 1 && this.type != 4 && this.type != 10)
        {
            this.kill();
        }
        if (com == 2 && !(this.alphaTarget <= 0))
        {
            this.isActive = true;
        }
    }

    public virtual void kill()
    {
        // The fading flag makes repeat calls do nothing, so the label is killed only once.
        if (!this.fading)
        {
            this.alphaTarget = 0;
            if (this.id != 201 && this.id != 211)
            {
                // From full alpha, 0.045 per step takes 23 Update calls with counterMult 1.
                this.alphaSpeed = 0.045f;
            }
            this.isActive = false;
            if (this.hasText)
            {
                ((SCR_text)this.text.GetComponent(typeof(SCR_text))).kill();
            }
            this.fading = true;
        }
    }

    public virtual void killSpecific(int com)
    {
        // A com of 0 matches every option, so killSpecific(0) behaves like kill.
        if (this.id == com || com == 0)
        {
            this.kill();
        }
    }

    /// <summary>
    /// Only valid on options created with hasText, since text is assigned only then.
    /// </summary>
    public virtual void updateText(string str)
    {
        ((SCR_text)this.text.GetComponent(typeof(SCR_text))).updateText(str);
    }
}

[Serializable]
public class SCR_particle : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Emission time in seconds for state 0; it is then reused as the wait before destruction.
    /// </summary>
    public float lifespan;
    private int state;
    private float stateCounter;

    /// <summary>
    /// State 0 emits for lifespan seconds, then stops the emitter. State 1 waits the emitter's
    /// maxEnergy plus 0.15 s so live particles can expire before the object is destroyed. State 2
    /// does nothing further.
    /// </summary>
    public virtual void Update()
    {
        this.stateCounter += UnityEngine.Time.deltaTime;
        if (this.state == 0)
        {
            if (!(this.stateCounter < this.lifespan))
            {
                this.state++;
                this.stateCounter = 0;
                UnityEngine.ParticleEmitter pE = (UnityEngine.ParticleEmitter)this.GetComponent(typeof(UnityEngine.ParticleEmitter));
                this.lifespan = pE.maxEnergy + 0.15f;
                pE.emit = false;
            }
        }
        if (this.state == 1)
        {
            if (!(this.stateCounter < this.lifespan))
            {
                this.state++;
                ((SCR_main)UnityEngine.GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).destroyObj(this.gameObject);
            }
        }
    }
}

[Serializable]
public class SCR_points : UnityEngine.MonoBehaviour
{
    private UnityEngine.Transform cam;
    private int state;
    private float stateCounter;
    private float alpha = 1f;
    private UnityEngine.Vector3 posDefault;
    private UnityEngine.Vector3 colour;
    private UnityEngine.Vector3 colourTarget;

    public virtual void startUp(int points, UnityEngine.Vector3 pointsPos)
    {
        this.cam = UnityEngine.GameObject.FindWithTag("MainCamera").transform;
        float pointsValue = (float)points;
        // Text scale grows 0.0003 per point from 0.1 and is capped at 0.21, reached at about 367
        // points; 100 points gives 0.13.
        float textScale = pointsValue * 0.0003f + 0.1f;
        if (textScale > 0.21f)
        {
            textScale = 0.21f;
        }
        this.guiText.text = points.ToString();
        this.posDefault = pointsPos;
        this.colourTarget = new UnityEngine.Vector3(1f, 1f, 1f);
        this.colour = this.colourTarget;
        float aspectShrink = ((SCR_main)UnityEngine.GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).aspectShrink;
        // Only x is multiplied by SCR_main's aspectShrink, so the text is narrowed and keeps its
        // height.
        this.transform.localScale = new UnityEngine.Vector3(textScale * aspectShrink, textScale, 1f);
        this.updatePos();
        this.displayColour();
    }

    /// <summary>
    /// stateCounter is never reset. The text stays white until 0.7 s, turns towards blue until 1 s,
    /// then loses 2.5 alpha per second and is destroyed about 0.4 s later.
    /// </summary>
    public virtual void Update()
    {
        this.stateCounter += UnityEngine.Time.deltaTime;
        if (this.state == 0)
        {
            if (!(this.stateCounter < 0.7f))
            {
                this.state++;
                this.colourTarget = new UnityEngine.Vector3(0f, 0f, 1f);
            }
        }
        if (this.state == 1)
        {
            if (!(this.stateCounter < 1f))
            {
                this.state++;
            }
        }
        if (this.state == 2)
        {
            this.alpha -= UnityEngine.Time.deltaTime * 2.5f;
            if (this.alpha <= 0)
            {
                ((SCR_main)UnityEngine.GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).destroyObj(this.gameObject);
            }
        }
        // Lerping by deltaTime each frame eases the colour towards its target and does not reach
        // it in a fixed time.
        this.colour = UnityEngine.Vector3.Lerp(this.colour, this.colourTarget, UnityEngine.Time.deltaTime * 1f);
        this.displayColour();
        this.updatePos();
    }

    private void updatePos()
    {
        // The world point drifts 1.85 units per second along z before being projected, so the text
        // moves on screen as it fades.
        this.posDefault.z = this.posDefault.z + UnityEngine.Time.deltaTime * 1.85f;
        // WorldToViewportPoint gives 0 to 1 screen fractions in x and y, which is the coordinate
        // space the GUIText position uses.
        this.transform.position = this.cam.camera.WorldToViewportPoint(this.posDefault);
        int z = -10;
        UnityEngine.Vector3 pos = this.transform.position;
        // Replaces the camera depth with a fixed z of -10 for GUI draw order.
        pos.z = (float)z;
        this.transform.position = pos;
    }

    private void displayColour()
    {
        ((UnityEngine.GUIText)this.GetComponent(typeof(UnityEngine.GUIText))).material.SetColor("_Color", new UnityEngine.Color(this.colour.x, this.colour.y, this.colour.z, this.alpha));
    }
}

[Serializable]
public class SCR_powerOrb : UnityEngine.MonoBehaviour
{
    private UnityEngine.GameObject cam;
    private int state;
    private float scaleDefault = 1.9f;
    private float scale = 1f;
    private SCR_animated anim;

    /// <summary>
    /// The orb stays hidden until appear(true) is called.
    /// </summary>
    public virtual void Awake()
    {
        this.cam = UnityEngine.GameObject.FindWithTag("MainCamera");
        this.anim = (SCR_animated)this.GetComponent(typeof(SCR_animated));
        this.renderer.enabled = false;
    }

    public virtual void Update()
    {
        // In both active states the orb turns towards the camera. The extra 90 degrees about local
        // x turns its local y axis, not its forward axis, to face the camera.
        if (this.state > 0)
        {
            this.transform.LookAt(this.cam.transform.position);
            this.transform.Rotate(UnityEngine.Vector3.right * 90f);
        }
        // State 2 grows 4.5 scale units per second, with no limit here, until fadeFinished resets
        // the state and hides the orb.
        if (this.state == 2)
        {
            this.scale += UnityEngine.Time.deltaTime * 4.5f;
            this.updateScale();
        }
    }

    public virtual void fadeFinished()
    {
        this.state = 0;
        this.renderer.enabled = false;
    }

    private void updateScale()
    {
        // Only x and z are scaled, to 1.9 times scale; y stays 1.
        float v = this.scaleDefault * this.scale;
        this.transform.localScale = new UnityEngine.Vector3(v, 1f, v);
    }

    /// <summary>
    /// true resets the size, plays animation 0 and shows the orb. false leaves it visible, plays
    /// animation 2 and starts growing.
    /// </summary>
    public virtual void appear(bool com)
    {
        if (com)
        {
            this.state = 1;
            this.scale = 1f;
            this.updateScale();
            this.anim.playAnim(0);
            this.renderer.enabled = com;
        }
        else
        {
            this.state = 2;
            this.anim.playAnim(2);
        }
    }
}

[Serializable]
public class SCR_powerOrbHolder : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject orbObj;
    private UnityEngine.GameObject[] orb;
    private float rotSpeed = 210f;
    private int orbTotal;
    private float orbInterval;
    private float[] orbDist;
    /// <summary>
    /// Final distance of each orb from the holder's centre.
    /// </summary>
    private float orbDistTarget = 0.91f;
    private UnityEngine.Vector3[] orbPos;
    private UnityEngine.Vector3[] orbPosTarget;
    private int[] orbState;

    /// <summary>
    /// Always makes exactly three orbs at the origin; orbObj must be assigned before Awake runs.
    /// </summary>
    public virtual void Awake()
    {
        this.orb = new UnityEngine.GameObject[3];
        this.orbDist = new float[3];
        this.orbState = new int[3];
        this.orbPos = new UnityEngine.Vector3[3];
        this.orbPosTarget = new UnityEngine.Vector3[3];
        for (int i = 0; i < this.orb.Length; i++)
        {
            this.orb[i] = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.orbObj, UnityEngine.Vector3.zero, new UnityEngine.Quaternion(0f, 0f, 0f, 0f));
        }
    }

    /// <summary>
    /// Expected to be called every frame with the holder's new position. State 1 is a newly added
    /// orb, 0 a settled orb, 2 a bursting orb, and 3 an orb this loop no longer moves.
    /// </summary>
    public virtual void updatePos(UnityEngine.Vector3 newPos)
    {
        this.transform.position = newPos;
        UnityEngine.Quaternion rot = this.transform.rotation;
        for (int i = 0; i < this.orb.Length; i++)
        {
            if (this.orbState[i] < 3)
            {
                // Distance grows 4.5 per second up to 0.91. An orb in state 2 moves to state 3
                // only on the frame its distance first reaches the target.
                if (this.orbDist[i] < this.orbDistTarget)
                {
                    this.orbDist[i] = this.orbDist[i] + UnityEngine.Time.deltaTime * 4.5f;
                    if (this.orbDist[i] >= this.orbDistTarget)
                    {
                        this.orbDist[i] = this.orbDistTarget;
                        if (this.orbState[i] == 2)
                        {
                            this.orbState[i] = 3;
                        }
                    }
                }
                if (this.orbState[i] < 2)
                {
                    // Orbs in state 2 keep their last target, so a bursting orb stops following
                    // the spin.
                    this.orbPosTarget[i] = this.transform.forward * this.orbDist[i];
                }
                this.orbPos[i] = UnityEngine.Vector3.Lerp(this.orbPos[i], this.orbPosTarget[i], UnityEngine.Time.deltaTime * 4f);
                this.orb[i].transform.position = this.transform.position + this.orbPos[i];
                // Rotating the holder by orbInterval after each orb spreads the orbs around it;
                // with three orbs each is 120 degrees from the last.
                this.transform.Rotate(UnityEngine.Vector3.up * this.orbInterval);
                if (this.orbState[i] == 1)
                {
                    // appear(true) is sent once, on the first update after addOrb(1).
                    this.orbState[i] = 0;
                    ((SCR_powerOrb)this.orb[i].GetComponent(typeof(SCR_powerOrb))).appear(true);
                }
            }
        }
        // The saved rotation is restored after the per-orb turns, so only the 210 degrees per
        // second spin carries over to the next frame.
        this.transform.rotation = rot;
        this.transform.Rotate(UnityEngine.Vector3.up * UnityEngine.Time.deltaTime * this.rotSpeed);
    }

    /// <summary>
    /// com is +1 or -1. Adding uses slot orbTotal - 1 after the increase; removing uses slot
    /// orbTotal after the decrease, the highest slot that was in use. With three orbs, addOrb(-1)
    /// bursts slot 2.
    /// </summary>
    public virtual void addOrb(int com)
    {
        this.orbTotal += com;
        int index = this.orbTotal;
        if (com == 1)
        {
            index--;
            this.orbState[index] = 1;
            this.orbDist[index] = 0.85f;
            this.orbPos[index] = UnityEngine.Vector3.zero;
            this.orbPosTarget[index] = UnityEngine.Vector3.zero;
        }
        else
        {
            ((SCR_powerOrb)this.orb[index].GetComponent(typeof(SCR_powerOrb))).appear(false);
            this.orbState[index] = 2;
        }
        // At a total of zero the old interval is kept, avoiding a division by zero.
        if (this.orbTotal > 0)
        {
            this.orbInterval = 360f / this.orbTotal;
        }
    }
}

[Serializable]
public class SCR_redLightning : UnityEngine.MonoBehaviour
{
    private int attackPower;
    private float alpha;
    private float alphaTarget = 1f;
    private float alphaSpeed = 6.5f;
    private float scaleDefault = 3.6f;
    private float hitRadius;
    private float scale = 0.4f;
    private float scaleTarget = 1f;
    private int action;
    private float actionCounter;

    public virtual void startUp(int ap)
    {
        this.attackPower = ap;
        // The hit radius is fixed at half the full scale, 1.8.
        this.hitRadius = 0.5f * this.scaleDefault;
        this.displayAlpha();
    }

    public virtual void Update()
    {
        // Alpha rises at 6.5 per second, reaching 1 in about 0.15 s; checking alphaTarget too
        // stops the starting alpha of 0 from destroying the object.
        this.alpha = UnityEngine.Mathf.MoveTowards(this.alpha, this.alphaTarget, this.alphaSpeed * UnityEngine.Time.deltaTime);
        if (this.alpha == 0)
        {
            if (this.alphaTarget == 0)
            {
                ((SCR_main)UnityEngine.GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).destroyObj(this.gameObject);
            }
        }
        this.scale = UnityEngine.Mathf.Lerp(this.scale, this.scaleTarget, UnityEngine.Time.deltaTime * 4.25f);
        this.updateAction();
        this.displayAlpha();
    }

    /// <summary>
    /// actionCounter is not reset. The strike hits defences once at 0.15 s, and at 0.3 s it starts
    /// fading at 4 per second, which takes 0.25 s from full alpha.
    /// </summary>
    private void updateAction()
    {
        this.actionCounter += UnityEngine.Time.deltaTime;
        if (this.action == 0)
        {
            if (!(this.actionCounter < 0.15f))
            {
                this.hitDefence();
                this.action++;
            }
        }
        if (this.action == 1)
        {
            if (!(this.actionCounter < 0.3f))
            {
                this.alphaTarget = 0;
                this.alphaSpeed = 4f;
                this.action++;
            }
        }
    }

    private void displayAlpha()
    {
        // The drawn size lerps from 0.4 towards 1 of 3.6 units on x and y.
        float actualScale = this.scale * this.scaleDefault;
        this.transform.localScale = new UnityEngine.Vector3(actualScale, actualScale, 1f);
        this.renderer.material.SetColor("_TintColor", new UnityEngine.Color(0.5f, 0.5f, 0.5f, this.alpha * 0.5f));
    }

    /// <summary>
    /// Distance is measured only in the x-z plane. A defence is hit when its SCR_defence radius
    /// plus 1.8 exceeds that distance; a radius of 0.5 gives a reach of 2.3.
    /// </summary>
    private void hitDefence()
    {
        UnityEngine.GameObject[] defenceObjs = null;
        defenceObjs = UnityEngine.GameObject.FindGameObjectsWithTag("Defence");
        if (defenceObjs.Length > 0)
        {
            float dist;
            for (int i = 0; i < defenceObjs.Length; i++)
            {
                // Only objects tagged Defence that carry an SCR_enemyTarget and are targetable are
                // checked; those that qualify are expected to also carry SCR_defence.
                if ((SCR_enemyTarget)defenceObjs[i].GetComponent(typeof(SCR_enemyTarget)) && ((SCR_enemyTarget)defenceObjs[i].GetComponent(typeof(SCR_enemyTarget))).targetable)
                {
                    dist = UnityEngine.Vector2.Distance(new UnityEngine.Vector2(defenceObjs[i].transform.position.x, defenceObjs[i].transform.position.z), new UnityEngine.Vector2(this.transform.position.x, this.transform.position.z));
                    if (dist < ((SCR_defence)defenceObjs[i].GetComponent(typeof(SCR_defence))).radius + this.hitRadius)
                    {
                        ((SCR_enemyTarget)defenceObjs[i].GetComponent(typeof(SCR_enemyTarget))).hit(this.attackPower, new UnityEngine.Vector3(this.transform.position.x, 0, this.transform.position.z));
                    }
                }
            }
        }
    }
}

[Serializable]
public class SCR_scrapMetal : UnityEngine.MonoBehaviour
{
    private float texOffset;
    private int action;
    private float actionCounter;
    private float actionLimit;
    private int flashCounter;
    private bool isVisible;
    private int flashTotal;
    private int counterMult;

    public virtual void startUp(UnityEngine.Vector3 forceDir, UnityEngine.Mesh mesh, UnityEngine.Texture tex)
    {
        this.counterMult = ((SCR_main)UnityEngine.GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).counterMult;
        // Each piece stays solid for a random 2.1 to 3 seconds before it starts blinking.
        this.actionLimit = UnityEngine.Random.Range(2.1f, 3f);
        ((UnityEngine.MeshFilter)this.GetComponent(typeof(UnityEngine.MeshFilter))).mesh = mesh;
        this.renderer.material.mainTexture = tex;
        UnityEngine.Vector3 origPos = this.transform.position;
        float scale = UnityEngine.Random.Range(0.12f, 0.22f);
        this.transform.localScale = new UnityEngine.Vector3(scale, scale, scale);
        float randFactor = UnityEngine.Random.Range(0.8f, 1.2f);
        // The force is 75 times forceDir times a random 0.8 to 1.2, so 60 to 90 times forceDir's
        // length.
        UnityEngine.Vector3 force = forceDir * 75f * randFactor;
        this.rigidbody.AddForce(force);
        // The piece is moved 0.5 along forceDir, then turned to face away from its starting point.
        this.transform.position = this.transform.position + forceDir * 0.5f;
        this.transform.LookAt(origPos);
        this.transform.Rotate(UnityEngine.Vector3.up * 180f);
    }

    public virtual void Update()
    {
        // The texture scrolls 1.25 per second and wraps back into the range 0 to 1.
        this.texOffset += UnityEngine.Time.deltaTime * 1.25f;
        if (this.texOffset >= 1)
        {
            this.texOffset--;
        }
        this.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(this.texOffset, 0f));
        if (this.action == 0)
        {
            this.actionCounter += UnityEngine.Time.deltaTime;
            if (!(this.actionCounter < this.actionLimit))
            {
                this.renderer.enabled = false;
                this.action = 1;
            }
        }
        if (this.action == 1)
        {
            // Blinking is frame-counted, so it is skipped while timeScale is 0 to keep it from
            // running during a pause.
            if (!(UnityEngine.Time.timeScale <= 0))
            {
                this.updateFlash();
            }
        }
        // Spin follows the rigidbody's velocity, so the piece tumbles faster while moving faster.
        this.transform.Rotate(this.rigidbody.velocity * UnityEngine.Time.deltaTime * 180f);
    }

    /// <summary>
    /// The counter rises by counterMult per call and toggles visibility at 2. The piece starts
    /// hidden, so with counterMult 1 it shows after 2 calls. Each hide-show cycle takes 4 calls,
    /// and the eighth hide destroys it after 32 calls.
    /// </summary>
    private void updateFlash()
    {
        this.flashCounter += this.counterMult;
        if (this.isVisible)
        {
            if (this.flashCounter >= 2)
            {
                this.flashCounter = 0;
                this.isVisible = false;
                this.renderer.enabled = false;
                this.flashTotal++;
                if (this.flashTotal == 8)
                {
                    ((SCR_main)UnityEngine.GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).destroyObj(this.gameObject);
                }
            }
        }
        else
        {
            if (this.flashCounter >= 2)
            {
                this.flashCounter = 0;
                this.isVisible = true;
                this.renderer.enabled = true;
            }
        }
    }
}

[Serializable]
public class SCR_screenFlash : UnityEngine.MonoBehaviour
{
    private int counterMult;
    private float alpha;
    private float alphaTarget;
    private float[] alphaSpeed;
    private UnityEngine.Vector3 colour;
    public bool fadeFinished;
    private bool autoFade;
    private int type;

    /// <summary>
    /// fadeIn chooses between rising from 0 to alphaMax or falling from alphaMax to 0. Speeds are
    /// applied per Update call, scaled by cm, not per second.
    /// </summary>
    public virtual void startUp(int com, bool fadeIn, float alphaMax, string colourCom, float fadeInSpeed, float fadeOutSpeed, bool af, int cm)
    {
        this.type = com;
        this.counterMult = cm;
        this.autoFade = af;
        this.alphaSpeed = new float[]{fadeInSpeed, fadeOutSpeed};
        if (fadeIn)
        {
            this.alpha = 0;
            this.alphaTarget = alphaMax;
        }
        else
        {
            this.alpha = alphaMax;
            this.alphaTarget = 0;
        }
        string[] cols = new string[]
            {
                "white", 
                "red", 
                "black", 
                "blue"
            };
        UnityEngine.Vector3[] targets = new UnityEngine.Vector3[]
            {
                new UnityEngine.Vector3(1f, 1f, 1f), 
                new UnityEngine.Vector3(0.45f, 0f, 0.03f), 
                new UnityEngine.Vector3(0f, 0f, 0f), 
                new UnityEngine.Vector3(0f, 0.0134f, 0.192f)
            };
        // A colour name not in the list leaves colour at its default of zero, which draws black.
        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i] == colourCom)
            {
                this.colour = targets[i];
            }
        }
        this.displayColour();
        this.updateScale();
    }

    public virtual void Update()
    {
        this.updateScale();
        this.updateFade();
    }

    private void updateScale()
    {
        float w = UnityEngine.Screen.width;
        float h = UnityEngine.Screen.height;
        // Recomputed every frame so the texture always covers the screen, with 10 pixels of margin
        // on each side.
        this.guiTexture.pixelInset = new UnityEngine.Rect(w * -0.5f - 10, h * -0.5f - 10, w + 20, h + 20);
    }

    private void updateFade()
    {
        if (this.alpha < this.alphaTarget)
        {
            this.alpha += this.alphaSpeed[0] * this.counterMult;
            // With fadeInSpeed 0.1, counterMult 1 and alphaMax 1, the peak comes after 10 calls;
            // the clamp absorbs any rounding overshoot.
            if (this.alpha >= this.alphaTarget)
            {
                this.alpha = this.alphaTarget;
                this.fadeFinished = true;
                // Without autoFade the flash holds at its peak until fadeStart lowers the target.
                if (this.autoFade)
                {
                    this.alphaTarget = 0;
                }
            }
        }
        else
        {
            if (this.alpha > this.alphaTarget)
            {
                this.alpha -= this.alphaSpeed[1] * this.counterMult;
                // The object destroys itself as soon as a falling fade reaches its target, so a
                // fade-out always ends the flash.
                if (this.alpha <= this.alphaTarget)
                {
                    this.alpha = this.alphaTarget;
                    ((SCR_main)UnityEngine.GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).destroyObj(this.gameObject);
                }
            }
        }
        this.displayColour();
    }

    public virtual void fadeStart()
    {
        this.alphaTarget = 0;
    }

    private void displayColour()
    {
        // Alpha is halved, so an alphaMax of 1 draws at 0.5.
        this.guiTexture.color = new UnityEngine.Color(this.colour.x, this.colour.y, this.colour.z, this.alpha * 0.5f);
    }
}
