/*
 * Drives a scripted character. Awake wires up the child meshes, the textures, an optional shadow
 * and two parallel tables of clip names and cross-fade times. Update then runs a cooldown, a blink
 * cycle, a timed action state machine and, for actions 60 and up, cutscene movement. Outside code
 * steers it through startUpMenu, @event, cutsceneEvent, domeHit and hit, each of which picks an
 * action number. actionCounter is shared by both update steps and is reset only by setAction and
 * actionNext, so steps that use action++ keep counting from the previous step's time. Eyes and
 * mouth are both drawn by offsetting a 2x2 texture atlas.
 */
using UnityEngine;

[System.Serializable]
public class  SCR_ai  :  MonoBehaviour
{
    /// <summary>
    /// Assigned to the mouth material in Awake; at 0.5 scale the mouth shows one quarter of it at a
    /// time.
    /// </summary>
    public Texture mouthTex;

    private Transform mesh;
    private Transform eye;
    private Transform mouth;
    private Transform central;

    private GameObject shade;
    /// <summary>
    /// Index into animArray and cfSpeedArray of the clip last started; playAnim skips requests for
    /// this same index.
    /// </summary>
    private int anim;
    private string[] animArray;
    private float[] cfSpeedArray;
    //moveable eye variables//
    private int eyeFrame;
    private int eyeFrameTarget;
    private float eyeFrameCounter;
    /// <summary>
    /// 0 counts toward the next blink, 1 is the short pause after a blink, 2 holds the eyes on
    /// eyeFrameTarget with no blinking.
    /// </summary>
    private int eyeState;
    private float eyeStateCounter;
    private float eyeStateLimit;

    /// <summary>
    /// Texture offsets of the four quadrants of a 2x2 atlas, shared by the eyes and the mouth;
    /// Awake refills it with the same values.
    /// </summary>
    private Vector2[] eyeOffsetArray = new Vector2[4];

    //actions: behaviour system. values: 0: idle, 1: idle-around, 10+: cutscene  actions//
    private float actionCounter;
    private int action;
    private float actionLimit;
    //for view cutscene//
    private bool isMenu;
    private float moveSpeed;
    private Quaternion rotTarget;
    //general stuff//
    private float shockCD;

    private bool footStepOn = true;
    
    public SCR_ai(){}

	public virtual void Awake()
	{
		GameObject main = GameObject.FindWithTag("Main");
        this.mesh = base.transform.Find("MESH_body");
        this.central = base.transform.Find("BONE_pelvis");
        this.eye = base.transform.Find("BONE_pelvis/BONE_spine_0/BONE_spine_1/BONE_head/MESH_eyes");
        this.mouth = base.transform.Find("BONE_pelvis/BONE_spine_0/BONE_spine_1/BONE_head/MESH_mouth");
        this.mouth.renderer.material.mainTexture = this.mouthTex;
        this.mouth.renderer.material.SetTextureScale("_MainTex", new Vector2(0.5F, 0.5F));
        // The body texture is read from SCR_defenceSetup before that component is destroyed below,
        // so this line must stay above the Destroy.
        this.mesh.renderer.material.mainTexture = ((SCR_defenceSetup) ((Component) this).GetComponent(typeof(SCR_defenceSetup))).defenceTex;
        this.mesh.renderer.material.SetTexture("_ToonShade", ((SCR_gui) main.GetComponent(typeof(SCR_gui))).toonTex);
        ((SCR_sound)this.mesh.GetComponent<SCR_sound>()).setVolMult(0.9F);
        Destroy((SCR_defenceSetup) ((Component) this).GetComponent(typeof(SCR_defenceSetup)));
		this.eyeOffsetArray = new Vector2[] { new Vector2(0f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0f, 0f), new Vector2(0.5f,0f) };
        base.transform.localEulerAngles = new Vector3(0F, 180F, 0F);
        this.rotTarget = base.transform.rotation;

        // A shadow is spawned only when shadows are enabled or the scene is not 1; every later
        // shadow call checks shade first.
        if (((SCR_main) main.GetComponent(typeof(SCR_main))).shadowOn || ((SCR_main) main.GetComponent(typeof(SCR_main))).scene != 1)
		{
			this.shade = ((GameObject) Instantiate(((SCR_main) main.GetComponent(typeof(SCR_main))).shadowObj, Vector3.zero, new Quaternion(0F, 0F, 0F, 0F)));
            ((SCR_shadow)this.shade.GetComponent<SCR_shadow>()).startUp(4.65F);
		}

        string animName = "ai_";

        // Clip order matters, because every playAnim index in this class refers to a position
        // here; for example 3 is shock, 6 is death and 12 is walk.
        animArray = new string[]{animName + "idle", animName + "run", animName + "look", animName + "shock", animName + "cower",
            animName + "scared", animName + "death", animName + "deathLoop", animName + "summon", animName + "cheer",
            animName + "cheerLoop", animName + "sit", animName + "walk", animName + "upload", animName + "uploadLoop", animName + "fall" };

        // Cross-fade time per clip, parallel to animArray. A value of 0 makes playAnim rewind and
        // hard-play the clip instead, which is why sit (11) is 0 and some paths zero walk (12) at
        // run time.
        cfSpeedArray = new float[] { 0.2F, 0.15F, 0.1F, 0.07F, 0.07F, 0.125F, 0.05F, 0.1F, 0.08F, 0.07F, 0.1F, 0F, 0.16F, 0.1F, 0.15F, 0.15F};
        base.animation[animArray[1]].speed = 1.4F;

        // Starts idle with a random wait; because anim already starts at 0, the playAnim(0) inside
        // does nothing here.
        this.setAction(0);
        this.displayEye();
        this.setMouth(0);
	}

	/// <summary>
	/// Places the character for a menu or cutscene according to com (0 to 4) and sets isMenu, which
	/// stops Update's rotation smoothing so the rotations set here stick. Actions 50 and 150 have
	/// no branch in either update method, so those cases just hold their pose, while 60 and 100
	/// walk forward under updateCutScene.
	/// </summary>
	public virtual void startUpMenu(int com)
	{
        this.isMenu = true;

        if (com == 0)
        {
            this.playAnim(11);
            this.setAction(50);
            base.transform.position = new Vector3(0.505F, 0.052F, -0.37F);
            base.transform.localEulerAngles = new Vector3(0F, 284F, 0F);
        }
        if (com == 1)
        {
            if (this.shade)
                ((SCR_shadow) this.shade.GetComponent<SCR_shadow>()).setSearch(true);
            
            this.setAction(50);
        }
        if (com == 2)
        {
            base.transform.position = new Vector3(0F, 0F, 2.54F);
            this.rotTarget = Quaternion.Euler(0F, 0F, 0F);
            base.transform.rotation = this.rotTarget;
            this.setAction(60);
            this.playAnim(12);
        }
        if (com == 3)
        {
            this.rotTarget = Quaternion.Euler(0F, 0F, 0F);
            base.transform.rotation = this.rotTarget;

            base.transform.position = new Vector3(0.8F, 0F, -2.85F);
            this.setAction(100);
            // A zero fade makes the walk clip restart from its first frame instead of blending in.
            this.cfSpeedArray[12] = 0;
            this.playAnim(12);
        }
        if (com == 4)
        {
            this.rotTarget = Quaternion.Euler(0F, 0F, 0F);
            // Silences footStep sound calls for this setup.
            this.footStepOn = false;
            base.transform.rotation = this.rotTarget;
            this.cfSpeedArray[12] = 0;
            this.playAnim(12);
            this.setAction(150);
        }
	}

	public virtual void Update()
	{
        // Clamped to exactly 0 because domeHit and action 6 test shockCD == 0; a small negative
        // remainder would block them.
        if (this.shockCD > 0)
        {
            this.shockCD -= Time.deltaTime;
            if (this.shockCD <= 0)
                this.shockCD = 0;
        }

        // updateAction runs first and advances actionCounter, which the timers in updateCutScene
        // read in the same frame.
        this.updateEye();
        this.updateAction();

        if (this.action >= 60)
            this.updateCutScene();

        // Menu setups place rotations directly, so smoothing toward rotTarget runs only outside
        // menus; at 60 fps each frame closes about 14% of the remaining angle.
        if (!this.isMenu)
            base.transform.rotation = Quaternion.Slerp(base.transform.rotation, this.rotTarget, Time.deltaTime * 8.5F);

        // The shadow follows the pelvis on the ground plane (x, z), not the root, so it tracks the
        // animated body.
        if (this.shade)
            ((SCR_shadow)this.shade.GetComponent<SCR_shadow>()).updatePos(new Vector2(((Transform) this.central).transform.position.x, ((Transform) this.central).transform.position.z));
	}

    /// <summary>
    /// Switches to action com with a fresh counter and starts the clip tied to that action here;
    /// actions not listed keep whatever clip is playing. Callers often follow it with their own
    /// playAnim or value overrides.
    /// </summary>
    private void setAction(int com)
    {
        this.action = com;
        this.actionCounter = 0;

        if (this.action == 0)
        {
            this.playAnim(0);
            // Seconds spent idle before the look clip plays.
            this.actionLimit = Random.Range(2.1F, 3.8F);
        }
        
        if (this.action == 2)
            this.playAnim(3);

        if (this.action == 5)
            this.playAnim(4);

        if (this.action == 6)
        {
            // Entering action 6 makes the character a valid enemy target.
            this.playAnim(5);
            ((SCR_enemyTarget) base.GetComponent(typeof(SCR_enemyTarget))).targetable = true;
        }

        if (this.action == 10)
            this.playAnim(6);
    }

    /// <summary>
    /// Moves to the next action and restarts its timer, unlike the bare action++ used in some
    /// steps, which keeps the elapsed time.
    /// </summary>
    private void actionNext()
    {
        this.action++;
        this.actionCounter = 0;
    }

    /// <summary>
    /// Per-frame timer state machine over action numbers. Each branch waits until actionCounter
    /// reaches its threshold, then starts a clip, changes eyes or mouth, and moves on. The branches
    /// are plain ifs in rising order, so a jump to a higher number can be handled again later in
    /// the same call.
    /// </summary>
    private void updateAction()
    {
        this.actionCounter += Time.deltaTime;

        if (this.action == 0)
        {
            if (this.actionCounter >= this.actionLimit)
            {
                // Idle ends with the look clip, and action 1 then returns to idle after 2.3 s.
                this.playAnim(2);
                this.actionNext();
            }
        }
        if (this.action == 1)
        {
            if (this.actionCounter >= 2.3F)
                this.setAction(0);
        }
        
        if (this.action == 2)
        {
            if (this.actionCounter >= 1.15F)
                this.setAction(0);
        }

        if (this.action == 5)
        {
            // After 0.85 s of cowering, switches to scared and becomes targetable.
            if (this.actionCounter >= 0.85F)
                this.setAction(6);
        }

        if (this.action == 6)
        {
            //find nearest enemy update rotation towards it//
            if (this.shockCD == 0)
            {
                // Re-aims at the nearest enemy about once a second, since this 1 s cooldown counts
                // down in Update.
                this.lookAtEnemy();
                this.shockCD = 1F;
            }
        }

        if (this.action == 10)
        {
            if (this.actionCounter >= 0.86F)
            {
                // action++ keeps actionCounter running, so action 11 fires at 1.4 s total, 0.54 s
                // after this step.
                this.action++;

                // Spawns an impact at the pelvis position on the ground.
                GameObject gc = (GameObject) GameObject.FindWithTag("GameController");
                ((SCR_enemySpawner) gc.GetComponent<SCR_enemySpawner>()).createImpact(0, 0.5F, new Vector3(((Transform) this.central).transform.position.x, 0F, ((Transform) this.central).transform.position.z));
                this.setMouth(0);
            }
        }

        if (this.action == 11)
        {
            if (this.actionCounter >= 1.4F)
            {
                // Death settles into the looping death clip; action 12 has no further branch.
                this.playAnim(7);
                this.actionNext();
            }
        }

        if (this.action == 20)
        {
            if (this.actionCounter >= 0.75F)
            {
                this.playAnim(8);
                // Eye state 2 stops blinking and holds the eyes on frame 2 until resetEye.
                this.eyeState = 2;
                this.eyeFrameTarget = 2;
                this.actionNext();
            }
        }

        if (this.action == 21)
        {
            if (this.actionCounter >= 0.4F)
            {
                ((SCR_flasher) this.mesh.GetComponent<SCR_flasher>()).flash(0, 4);
                // The counter is not reset, so step 22 fires at 0.8 s and step 23 at 1.3 s after
                // action 21 began.
                this.action++;
            }
        }

        if (this.action == 22)
        {
            if (this.actionCounter >= 0.8F)
            {
                this.resetEye();
                this.action++;
            }
        }

        if (this.action == 23)
        {
            if (this.actionCounter >= 1.3F)
            {
                this.setAction(0);
                // Overrides the random idle wait so the look clip follows almost at once.
                this.actionLimit = 0.2F;
            }
        }

        if (this.action == 30)
        {
            if (this.actionCounter >= 0.3F)
            {
                this.playAnim(9);
                this.setMouth(2);
                this.actionNext();
            }
        }

        if (this.action == 31)
        {
            if (this.actionCounter >= 0.35F)
            {
                // The counter carries on, so step 32 runs at 0.85 s and step 33 at 1.2 s after
                // action 31 began.
                this.setMouth(3);
                this.eyeState = 2;
                this.eyeFrameTarget = 2;
                this.action++;
            }
        }

        if (this.action == 32)
        {
            if (this.actionCounter >= 0.85F)
            {
                this.resetEye();
                this.action++;
            }
        }

        if (this.action == 33)
        {
            if (this.actionCounter >= 1.2F)
            {
                // Ends on the cheer loop; action 34 has no branch, so the pose holds until a new
                // action is set.
                this.playAnim(10);
                this.setMouth(2);
                this.actionNext();
            }
        }
    }

    /// <summary>
    /// Scripted movement for actions 60 and above, called from Update after updateAction. It moves
    /// the transform directly each frame, and the walking steps stop at a fixed z and clamp to it,
    /// removing any overshoot from one frame's step.
    /// </summary>
    private void updateCutScene()
    {
        if (this.action == 60)
        {
            // Moves at 0.6 units per second along the facing; startUpMenu com 2 starts at z 2.54,
            // so reaching 4.8 takes about 3.8 s.
            base.transform.position = base.transform.position + (base.transform.forward * Time.deltaTime * 0.6F);
            if (base.transform.position.z >= 4.8F)
            {
                Vector3 pos = base.transform.position;
                pos.z = 4.8F;
                base.transform.position = pos;
                this.playAnim(0);
                this.actionNext();
            }
        }

        // Action 61 has no branch; cutsceneEvent 0 moves on from it to this step, which fires
        // after 0.85 s.
        if (this.action == 65)
        {
            if (this.actionCounter >= 0.85F)
            {
                this.eyeState = 2;
                this.eyeFrameTarget = 2;
                ((SCR_flasher) this.mesh.GetComponent<SCR_flasher>()).flash(0, 4);
                this.playAnim(14);
                this.actionNext();
            }
        }
        if (this.action == 70)
        {
            if (this.actionCounter >= 0.35F)
            {
                // A longer 0.35 s blend back to idle for this transition; the change to
                // cfSpeedArray persists for later idle plays.
                this.cfSpeedArray[0] = 0.35F;
                this.playAnim(0);
                this.resetEye();
                this.actionNext();
            }
        }

        if (this.action == 80)
        {
            // Walks backward for 1.2 s at 0.6 units per second, about 0.72 units, with the walk
            // clip reversed by cutsceneEvent 2.
            base.transform.position = base.transform.position - (base.transform.forward * Time.deltaTime * 0.6F);
            if (this.actionCounter >= 1.2F)
            {
                this.playAnim(10);
                this.actionNext();
            }
        }

        if (this.action == 81)
        {
            if (this.actionCounter >= 0.55F)
            {
                // Turns round to face 180 degrees and switches to running with a 0.35 s blend.
                this.rotTarget = Quaternion.Euler(0F, 180F, 0F);
                this.cfSpeedArray[1] = 0.35F;
                this.playAnim(1);
                this.actionNext();
            }
        }

        if (this.action == 82)
        {
            // Speed ramps to 2 units/s at 3.5 units/s per second, which takes about 0.57 s from
            // rest.
            this.moveSpeed = Mathf.MoveTowards(this.moveSpeed, 2F, Time.deltaTime * 3.5F);
            // Turns here as well, since Update's smoothing is off while isMenu is set.
            base.transform.rotation = Quaternion.Slerp(base.transform.rotation, this.rotTarget, Time.deltaTime * 4.5F);
            base.transform.position = base.transform.position + (base.transform.forward * this.moveSpeed * Time.deltaTime);
            // Running stops once z drops below -6.75, where the fall clip begins.
            if (base.transform.position.z < -6.75F)
            {
                this.playAnim(15);
                this.actionNext();
            }
        }

        if (this.action == 83)
        {
            // Downward speed grows with elapsed time: after 1 s the drop rate is 5 units/s and
            // height has fallen about 2.5 units, while forward motion continues at 2 units/s.
            float gravFactor = this.actionCounter * 5F;
            base.transform.position = base.transform.position + (base.transform.forward * Time.deltaTime * 2F);
            base.transform.position = base.transform.position - (Vector3.up * gravFactor * Time.deltaTime);
        }
        //menu scene//
        if (this.action == 100)
        {
            // Menu walk-in from z -2.85 (startUpMenu com 3) to -1.07, which takes about 3 s at 0.6
            // units/s.
            base.transform.position = base.transform.position + (base.transform.forward * Time.deltaTime * 0.6F);
            if (base.transform.position.z >= -1.07F)
            {
                Vector3 pos = base.transform.position;
                pos.z = -1.07F;
                base.transform.position = pos;
                this.playAnim(0);
                this.actionNext();
            }
        }

        // Eases toward a fixed heading, with no end condition, for as long as action 110 lasts.
        if (this.action == 110)
            base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.Euler(0F, 299.19F, 0F), Time.deltaTime * 3F);
    }

	/// <summary>
	/// Starts clip newAnim with the fade time from its table. A repeat request for the current
	/// index is ignored, so a running clip is never restarted this way. A fade time of 0 rewinds
	/// the clip and plays it outright.
	/// </summary>
	public virtual void playAnim(int newAnim)
    {
        if (this.anim != newAnim)
        {
            this.anim = newAnim;
            float cf = this.cfSpeedArray[this.anim];
            if (cf == 0)
            {
                base.animation.Rewind(this.animArray[this.anim]);
                base.animation.Play(this.animArray[this.anim]);
            }
            else
                base.animation.CrossFade(this.animArray[this.anim], cf);
        }
    }

	/// <summary>
	/// Turns toward hitOrigin on the ground plane and plays shock, at most once per 2.5 s; while
	/// shockCD is non-zero the call is ignored.
	/// </summary>
	public virtual void domeHit(Vector3 hitOrigin)
	{
        if (this.shockCD == 0)
        {
            Vector3 posDif = new Vector3(hitOrigin.x, 0F, hitOrigin.z) - new Vector3(base.transform.position.x, 0, base.transform.position.z);
            this.rotTarget = Quaternion.LookRotation(posDif);
            this.setAction(2);
            this.shockCD = 2.5F;
        }
	}
    
    /// <summary>
    /// Steps eyeFrame one atlas frame at a time toward eyeFrameTarget, at up to 30 steps per second
    /// and at most one step per Update. In state 0, reaching the blink limit targets frame 2;
    /// arriving there retargets 0, and arriving back at 0 enters state 1 for 0.2 s before a new
    /// random limit. Example at 60 fps: gcd is 0.5, so each step takes two frames and a full
    /// 0-1-2-1-0 blink takes eight frames.
    /// </summary>
    private void updateEye()
    {
        if (this.eyeFrame != this.eyeFrameTarget)
        {
            float gcd = Time.deltaTime * 30F;
            if (gcd > 1F)
                gcd = 1F;

            this.eyeFrameCounter += gcd;
            if (this.eyeFrameCounter >= 1)
            {
                eyeFrameCounter -= 1;

                if (this.eyeFrame < this.eyeFrameTarget)
                    this.eyeFrame++;
                if (this.eyeFrame > this.eyeFrameTarget)
                    this.eyeFrame--;

                if (this.eyeFrame == this.eyeFrameTarget && this.eyeState == 0)
                {
                    if (this.eyeFrameTarget == 2)
                        this.eyeFrameTarget = 0;
                    else if (this.eyeFrameTarget == 0)
                    {
                        this.eyeState = 1;
                        this.eyeStateCounter = 0;
                    }
                }

                this.displayEye();
            }
        }

        if (this.eyeState == 0 || this.eyeState == 1)
        {
            this.eyeStateCounter += Time.deltaTime;

            if (this.eyeState == 0)
            {
                if (this.eyeStateCounter >= this.eyeStateLimit)
                {
                    this.eyeFrameTarget = 2;
                    // Parks the counter far below the limit so the blink is not re-triggered while
                    // the frames are moving.
                    this.eyeStateCounter = -100F;
                }
            }

            if (this.eyeState == 1)
            {
                if (this.eyeStateCounter >= 0.2F)
                {
                    this.eyeState = 0;
                    this.eyeFrameTarget = 0;
                    this.setBlinkLimit();
                }
            }
        }
    }

    private void displayEye()
    {
        ((Transform) this.eye).renderer.material.SetTextureOffset("_MainTex", this.eyeOffsetArray[this.eyeFrame]);
    }

    /// <summary>
    /// Picks the next gap between blinks, from 1.5 to 4 s.
    /// </summary>
    private void setBlinkLimit()
    {
        this.eyeStateLimit = Random.Range(1.5F, 4F);
        this.eyeStateCounter = 0;
    }

    /// <summary>
    /// Returns the eyes to frame 0 and normal blinking; this is what ends a state 2 hold.
    /// </summary>
    private void resetEye()
    {
        this.eyeState = 0;
        this.eyeFrameTarget = 0;
        this.setBlinkLimit();
    }
    
    /// <summary>
    /// Shows mouth quadrant com (0 to 3), using the same atlas offsets as the eyes.
    /// </summary>
    private void setMouth(int com)
    {
        ((Transform) this.mouth).renderer.material.SetTextureOffset("_MainTex", this.eyeOffsetArray[com]);
    }

    /// <summary>
    /// com 0 sets a 2 s cooldown so domeHit is ignored while the cower-to-scared sequence starts;
    /// com 3 snaps the facing back to 180 degrees before the cheer sequence at action 30.
    /// </summary>
    public virtual void @event(int com)
    {
        //0: notice things go bad,1: WARD'S DOWN,2: NO MORE RESCUES, 3: stand up where you are// 
        if (com == 0)
        {
            this.shockCD = 2F;
            this.setAction(5);
        }
        if (com == 1)
            this.setAction(20);
        if (com == 2)
        {
            this.setAction(0);
            this.resetEye();
        }
        if (com == 3)
        {
            base.transform.localEulerAngles = new Vector3(0F, 180F, 0F);
            this.rotTarget = base.transform.rotation;
            this.setAction(30);
            this.playAnim(0);
        }
    }

    public virtual void cutsceneEvent(int com)
    {
        //0: HEEELP, 1: run, 2: turn and run away, 3: HEEELP, 4: end, 5: starting pose//
        if (com == 0)
        {
            this.setAction(65);
            this.playAnim(13);
        }
        if (com == 1)
            this.setAction(70);
        if (com == 2)
        {
            this.setAction(80);
            // Negative speed plays the walk clip backward to match action 80's backward movement;
            // this speed stays set on the clip afterwards.
            base.animation[this.animArray[12]].speed = -1F;
            this.playAnim(12);
        }
        if (com == 3)
            this.@event(0);
        if (com == 4)
            this.setAction(0);
        if (com == 5)
        {
            this.cfSpeedArray[10] = 0.2F;
            this.playAnim(10);
            this.setAction(110);
        }
    }

    /// <summary>
    /// Faces the nearest Enemy-tagged object whose horizontal squared distance is under 13 (about
    /// 3.6 units) and plays scared; with none in range it plays idle. Each closer match lowers
    /// limit, so the last stored position is the nearest one. Example: enemies at squared distances
    /// 20, 9 and 4 leave rot at the one with 4.
    /// </summary>
    private void lookAtEnemy()
    {
        GameObject[] enemies = null;

        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Vector3 rot = Vector3.zero;

        if (enemies.Length > 0)
        {
            float limit = 13F; 
            for (int i = 0, count = enemies.Length; i < count; i++)
            {
                Vector3 posDif = new Vector3(enemies[i].transform.position.x, 0, enemies[i].transform.position.z) -
                               new Vector3(base.transform.position.x, 0, base.transform.position.z);
                float dist = posDif.sqrMagnitude;
                if (dist < limit)
                {
                    rot = enemies[i].transform.position;
                    limit = dist;
                }
            }
        }

        if (rot != Vector3.zero)
        {
            Vector3 posDif = new Vector3(rot.x, 0F, rot.z) - new Vector3(base.transform.position.x, 0, base.transform.position.z);
            this.rotTarget = Quaternion.LookRotation(posDif);
            this.playAnim(5);
        }
        else
            this.playAnim(0);
    }

	/// <summary>
	/// Handles a fatal hit: plays a sound, marks SCR_defence not alive, snaps to face hitOrigin,
	/// sets mouth quadrant 1, flashes, holds the eyes on frame 2, starts death action 10 and sends
	/// event 2 to the level controller.
	/// </summary>
	public virtual void hit(Vector3 hitOrigin)
	{
        ((SCR_sound)this.GetComponent<SCR_sound>()).playSound(0);
        ((SCR_defence) this.GetComponent<SCR_defence>()).alive = false;
        Vector3 posDif = new Vector3(hitOrigin.x, 0F, hitOrigin.z) - new Vector3(base.transform.position.x, 0, base.transform.position.z);
        this.rotTarget = Quaternion.LookRotation(posDif);
        base.transform.rotation = this.rotTarget;
        this.setMouth(1);
        ((SCR_flasher) this.mesh.GetComponent<SCR_flasher>()).flash(1, 4);
        this.eyeState = 2;
        this.eyeFrameTarget = 2;

        this.setAction(10);
        GameObject gc = (GameObject) GameObject.FindWithTag("GameController");
        ((SCR_level) gc.GetComponent<SCR_level>()).@event(2);
    }
	
	/// <summary>
	/// Plays sound com on the body mesh unless footsteps were turned off by startUpMenu com 4.
	/// </summary>
	public virtual void footStep(int com)
	{
        if (this.footStepOn)
            ((SCR_sound)this.mesh.GetComponent<SCR_sound>()).playSound(com);
	}
}
