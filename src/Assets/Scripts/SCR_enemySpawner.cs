/*
 * Runs the enemy waves of a level. startUp caches the sound channels, builds eight spawn points on
 * the map edges with their facings, and sets the per-type particle settings. It then calls
 * waveSetup, which works out each wave's spawn interval, enemy stock and cap on live enemies from
 * the level, difficulty and platform. After startWave or startTutorialWave picks a wave, Update
 * spawns a group every spawnInterval[wave] seconds at a spawn point not used recently, choosing
 * the type from accumulated weights. enemyDefeated keeps the live count and ends the wave once no
 * enemy is alive and the stock is spent. Sounds are only flagged by playSound and the effect
 * methods, and updateSound plays each channel at most once every three frames.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_enemySpawner : MonoBehaviour
{
    public GameObject camDynamicObj;
    public GameObject[] enemyObj;
    public Texture[] enemyTex;
    public GameObject[] explodeObj;
    public Mesh[] scrapMesh;
    public Texture scrapTex;
    public Texture katanaTex;
    public GameObject impactObj;
    /// <summary>
    /// Sound channels indexed by playSound's type; the order set in startUp fixes the numbers: 0
    /// explode, 1 defeat, 2 to 4 impacts, 11 to 14 death cries.
    /// </summary>
    private SCR_soundStack[] SND;
    private bool spawnOn;
    /// <summary>
    /// Per-wave values for waves 0 to 2, filled by waveSetup; startTutorialWave overwrites wave 0.
    /// </summary>
    private float[] spawnInterval = new float[3];
    private int[] enemyStock = new int[3];
    /// <summary>
    /// Cap on enemies alive at once, compared against enemyTotal in generateEnemy.
    /// </summary>
    private int[] enemyLimit = new int[3];
    /// <summary>
    /// Live enemy count, incremented in generateEnemy and decremented in enemyDefeated.
    /// </summary>
    private int enemyTotal;
    /// <summary>
    /// Accumulated pick weight per type; startWave zeroes all of them, and getEnemyType zeroes the
    /// winner.
    /// </summary>
    private int[] enemyChance;
    /// <summary>
    /// Per-pick weight increment; startWave points it at one of the three per-wave tables below.
    /// </summary>
    private int[] enemyChancePlus;
    private int[] enemyChance_0;
    private int[] enemyChance_1;
    private int[] enemyChance_2;
    /// <summary>
    /// Holds a tier index per type into enemyGroupSizeMin/Max, not a group size itself.
    /// </summary>
    private int[] enemyGroupSize;
    private int[] enemyGroupSizeMin;
    private int[] enemyGroupSizeMax;
    private int enemiesDefeated;
    public bool limitParticles;
    /// <summary>
    /// Exclusive upper bound of the explodeObj indices that enemyExplode spawns, counting from 1.
    /// </summary>
    private int exTotal;
    public bool shadowOn;
    /// <summary>
    /// Starts at 100, above any interval, so the first updateSpawn after spawning is switched on
    /// spawns a group at once.
    /// </summary>
    private float counter = 100;
    private float counterLimit;
    /// <summary>
    /// Stays -1 until startWave or startFinalWave sets it; every per-wave array is indexed by it.
    /// </summary>
    private int wave = -1;
    private Vector3[] spawnPos;
    private Quaternion[] spawnDir;
    /// <summary>
    /// Per spawn point, how many more groups must pass before the point can be chosen again.
    /// </summary>
    private int[] spawnPosUsed;
    /// <summary>
    /// Per channel: the pending x position, the pending flag, and a frame counter that sets the
    /// play rate.
    /// </summary>
    private float[] sndX;
    private int[] sndOn;
    private int[] sndCD;
    /// <summary>
    /// Throttle for death cries, used by enemyDefeated and reset in Update.
    /// </summary>
    private int deathSoundCount;
    private float deathSoundCD;
    private int level;
    /// <summary>
    /// Seven entries, for types 0 to 5 and for type 6, the type startFinalWave spawns.
    /// </summary>
    private int[] scrapTotal;
    private float[] explodeScale;
    private Vector2 edge;

    public virtual void startUp(int lvl, int[] mapUnits, float terrainScale, Vector2 e)
    {
        level = lvl;
        edge = e;
        // Needs an object tagged "Main" with SCR_main; its shadow and particle flags are copied
        // only here.
        SCR_main scrMain = (SCR_main)GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main));
        shadowOn = scrMain.shadowOn;
        limitParticles = scrMain.limitParticles;
        int soundCount = 15;
        SND = new SCR_soundStack[soundCount];
        // Each name must be a child holding SCR_soundStack, and the array order fixes the channel
        // numbers used by playSound.
        SND = new SCR_soundStack[]
        {
            (SCR_soundStack)transform.Find("SND_enemyExplode").GetComponent(typeof(SCR_soundStack)),
            (SCR_soundStack)transform.Find("SND_enemyDefeat").GetComponent(typeof(SCR_soundStack)),
            (SCR_soundStack)transform.Find("SND_impactLight").GetComponent(typeof(SCR_soundStack)),
            (SCR_soundStack)transform.Find("SND_impactMedium").GetComponent(typeof(SCR_soundStack)),
            (SCR_soundStack)transform.Find("SND_impactHeavy").GetComponent(typeof(SCR_soundStack)),
            (SCR_soundStack)transform.Find("SND_robotShotLight").GetComponent(typeof(SCR_soundStack)),
            (SCR_soundStack)transform.Find("SND_enemySlash").GetComponent(typeof(SCR_soundStack)),
            (SCR_soundStack)transform.Find("SND_enemySlashHit").GetComponent(typeof(SCR_soundStack)),
            (SCR_soundStack)transform.Find("SND_enemyGunShot").GetComponent(typeof(SCR_soundStack)),
            (SCR_soundStack)transform.Find("SND_flame").GetComponent(typeof(SCR_soundStack)),
            (SCR_soundStack)transform.Find("SND_electricShock").GetComponent(typeof(SCR_soundStack)),
            (SCR_soundStack)transform.Find("SND_robotCry_0").GetComponent(typeof(SCR_soundStack)),
            (SCR_soundStack)transform.Find("SND_robotCry_1").GetComponent(typeof(SCR_soundStack)),
            (SCR_soundStack)transform.Find("SND_robotCry_2").GetComponent(typeof(SCR_soundStack)),
            (SCR_soundStack)transform.Find("SND_robotCry_3").GetComponent(typeof(SCR_soundStack))
        };
        // Same length as SND, so that updateSound can index both arrays with one loop.
        sndX = new float[soundCount];
        sndOn = new int[soundCount];
        sndCD = new int[soundCount];
        // Half the map extent plus half a tile. For example, mapUnits[0] 10 and terrainScale 2
        // give 10 + 1 = 11, so the points on the z edges sit at x = ±3.3.
        float halfWidth = mapUnits[0] * terrainScale * 0.5f + terrainScale * 0.5f;
        float halfDepth = mapUnits[1] * terrainScale * 0.5f + terrainScale * 0.5f;
        // A temporary object used only to work out the facings; it is destroyed after the loop.
        GameObject spawnDirObj = new GameObject("dir_spawn");
        int spawnCount = 8;
        float sideOffset = 0.3f;
        spawnPos = new Vector3[spawnCount];
        // Two points per side at ±30% of the half extent: 0 and 1 on the +z edge, 2 and 3 on +x, 4
        // and 5 on -z, 6 and 7 on -x.
        spawnPos = new Vector3[]
        {
            new Vector3(halfWidth * -sideOffset, 0f, halfDepth),
            new Vector3(halfWidth * sideOffset, 0f, halfDepth),
            new Vector3(halfWidth, 0f, halfDepth * sideOffset),
            new Vector3(halfWidth, 0f, halfDepth * -sideOffset),
            new Vector3(halfWidth * sideOffset, 0f, -halfDepth),
            new Vector3(halfWidth * -sideOffset, 0f, -halfDepth),
            new Vector3(-halfWidth, 0f, halfDepth * -sideOffset),
            new Vector3(-halfWidth, 0f, halfDepth * sideOffset)
        };
        spawnDir = new Quaternion[spawnCount];
        spawnPosUsed = new int[spawnCount];
        // From the reset rotation, the total yaw is 180° for the +z pair, 270° for +x, 360° for -z
        // and 450° for -x, so each pair faces the opposite edge.
        for (int i = 0; i < 8; i++)
        {
            spawnDirObj.transform.position = spawnPos[i];
            spawnDirObj.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
            spawnDirObj.transform.Rotate(Vector3.up * 180f);
            if (i == 2 || i == 3)
            {
                spawnDirObj.transform.Rotate(Vector3.up * 90f);
            }
            if (i == 4 || i == 5)
            {
                spawnDirObj.transform.Rotate(Vector3.up * 180f);
            }
            if (i == 6 || i == 7)
            {
                spawnDirObj.transform.Rotate(Vector3.up * 270f);
            }
            spawnDir[i] = spawnDirObj.transform.rotation;
        }
        UnityEngine.Object.Destroy(spawnDirObj);
        int groupSizeCount = 8;
        enemyGroupSizeMin = new int[groupSizeCount];
        enemyGroupSizeMax = new int[groupSizeCount];
        // Tier t gives a group of between min[t] and max[t] enemies, both ends included; tier 2,
        // for example, gives 3 or 4.
        enemyGroupSizeMin = new int[]
        {
            1,
            2,
            3,
            3,
            4,
            4,
            5,
            6
        };
        enemyGroupSizeMax = new int[]
        {
            1,
            3,
            4,
            5,
            5,
            6,
            6,
            6
        };
        int enemyTypeCount = 6;
        scrapTotal = new int[enemyTypeCount + 1];
        // With limitParticles on, scrapTotal stays all zeros; enemyExplode skips scrap in that
        // case. exTotal 4 spawns explodeObj 1 to 3, and 3 spawns 1 and 2.
        if (!limitParticles)
        {
            scrapTotal = new int[]
            {
                5,
                5,
                5,
                6,
                6,
                4,
                8
            };
            exTotal = 4;
        }
        else
        {
            exTotal = 3;
        }
        explodeScale = new float[enemyTypeCount + 1];
        // Multiplies particle size and vertical speed in enemyExplode; type 6, for example, blows
        // up at 1.75 times.
        explodeScale = new float[]
        {
            1f,
            1f,
            1f,
            1.3f,
            1.1f,
            0.85f,
            1.75f
        };
        // The tables start all zero; levels 0 and 9 set none in waveSetup, so they stay zero
        // unless startTutorialWave fills wave 0.
        enemyChance = new int[enemyTypeCount];
        enemyChance_0 = new int[enemyTypeCount];
        enemyChance_1 = new int[enemyTypeCount];
        enemyChance_2 = new int[enemyTypeCount];
        enemyChancePlus = new int[enemyTypeCount];
        waveSetup(level);
    }

    private void waveSetup(int level)
    {
        SCR_main scrMain = (SCR_main) GameObject.FindWithTag("Main").GetComponent(typeof (SCR_main));
        int difficulty = scrMain.difficulty;
        float interval = 0f;
        float intervalStep = 0f;
        int stock = 0;
        int stockStep = 0;
        int limit = 0;
        int limitStep = 0;
        // Base values grow with the level. Level 1 (offset 0) gives stock 27, stockStep 6, limit
        // 19, limitStep 4 and interval 4.3; level 3 (offset 2) gives 35, 12, 23, 6 and 4.0.
        float levelOffset = level - 1;
        stock = (int) (27 + levelOffset*4);
        stockStep = (int) (6 + levelOffset*3);
        limit = (int) (19 + levelOffset*2);
        limitStep = (int) (4 + levelOffset*1);
        interval = 4.3f - levelOffset*0.15f;
        intervalStep = 0.475f;
        // Difficulty 1 spawns faster and adds 25% to the stock, truncated: level 3's stock of 35
        // becomes 43.
        if (difficulty == 1)
        {
            interval -= 0.75f;
            stock = (int) (stock*1.25f);
        }
        // On iOS only the base cap and stock shrink (to half and 72.5%, rounded), and the interval
        // grows by a second; the per-wave steps stay unchanged. Level 1's stock of 27 becomes
        // round(19.575) = 20.
        if (scrMain.iOS)
        {
            float halvedLimit = limit;
            halvedLimit = Mathf.Round(halvedLimit*0.5f);
            limit = (int) halvedLimit;
            float reducedStock = stock;
            reducedStock = Mathf.Round(reducedStock*0.725f);
            stock = (int) reducedStock;
            interval += 1f;
        }
        // Level 0 sets only group tiers; its chance table and wave 0 values come from
        // startTutorialWave.
        if (level == 0)
        {
            enemyGroupSize = new int[]
            {
                1,
                1,
                1,
                1,
                1,
                1
            };
        }
        if (level == 1)
        {
            // Chance tables are weight increments for getEnemyType, not probabilities; their sums
            // can differ from 100, as in level 4's 35/35/35.
            enemyChance_0 = new int[]
            {
                100,
                0,
                0,
                0,
                0,
                0
            };
            enemyChance_1 = new int[]
            {
                60,
                40,
                0,
                0,
                0,
                0
            };
            enemyChance_2 = new int[]
            {
                20,
                80,
                0,
                0,
                0,
                0
            };
            // Group tiers per type; for example, type 0 at tier 2 spawns in groups of 3 or 4.
            enemyGroupSize = new int[]
            {
                2,
                1,
                1,
                1,
                1,
                1
            };
        }
        if (level == 2)
        {
            enemyChance_0 = new int[]
            {
                50,
                50,
                0,
                0,
                0,
                0
            };
            enemyChance_1 = new int[]
            {
                0,
                100,
                0,
                0,
                0,
                0
            };
            enemyChance_2 = new int[]
            {
                50,
                0,
                50,
                0,
                0,
                0
            };
            enemyGroupSize = new int[]
            {
                2,
                2,
                1,
                1,
                1,
                1
            };
        }
        if (level == 3)
        {
            enemyChance_0 = new int[]
            {
                100,
                0,
                0,
                0,
                0,
                0
            };
            enemyChance_1 = new int[]
            {
                0,
                50,
                50,
                0,
                0,
                0
            };
            enemyChance_2 = new int[]
            {
                0,
                0,
                100,
                0,
                0,
                0
            };
            enemyGroupSize = new int[]
            {
                3,
                2,
                1,
                1,
                1,
                1
            };
        }
        if (level == 4)
        {
            enemyChance_0 = new int[]
            {
                35,
                35,
                35,
                0,
                0,
                0
            };
            enemyChance_1 = new int[]
            {
                0,
                50,
                0,
                50,
                0,
                0
            };
            enemyChance_2 = new int[]
            {
                50,
                0,
                0,
                50,
                0,
                0
            };
            enemyGroupSize = new int[]
            {
                3,
                2,
                2,
                1,
                1,
                1
            };
        }
        if (level == 5)
        {
            enemyChance_0 = new int[]
            {
                0,
                0,
                50,
                50,
                0,
                0
            };
            enemyChance_1 = new int[]
            {
                35,
                35,
                0,
                35,
                0,
                0
            };
            enemyChance_2 = new int[]
            {
                0,
                50,
                0,
                0,
                50,
                0
            };
            enemyGroupSize = new int[]
            {
                3,
                3,
                2,
                2,
                1,
                1
            };
        }
        if (level == 6)
        {
            enemyChance_0 = new int[]
            {
                0,
                50,
                50,
                0,
                0,
                0
            };
            enemyChance_1 = new int[]
            {
                0,
                0,
                0,
                0,
                100,
                0
            };
            enemyChance_2 = new int[]
            {
                0,
                25,
                25,
                25,
                25,
                0
            };
            enemyGroupSize = new int[]
            {
                3,
                3,
                2,
                2,
                2,
                1
            };
        }
        if (level == 7)
        {
            enemyChance_0 = new int[]
            {
                25,
                0,
                25,
                50,
                0,
                0
            };
            enemyChance_1 = new int[]
            {
                0,
                25,
                0,
                0,
                25,
                50
            };
            enemyChance_2 = new int[]
            {
                0,
                0,
                25,
                25,
                25,
                25
            };
            enemyGroupSize = new int[]
            {
                4,
                3,
                3,
                2,
                2,
                1
            };
        }
        if (level == 8)
        {
            enemyChance_0 = new int[]
            {
                0,
                0,
                25,
                0,
                50,
                25
            };
            enemyChance_1 = new int[]
            {
                0,
                0,
                0,
                100,
                0,
                0
            };
            enemyChance_2 = new int[]
            {
                0,
                20,
                20,
                20,
                20,
                20
            };
            enemyGroupSize = new int[]
            {
                4,
                3,
                3,
                3,
                2,
                1
            };
        }
        // Level 9 gets a flat stock and cap of 3 or 5, the same count startFinalWave spawns for
        // difficulty 0 or 1; with no chance tables, getEnemyType would return type 0.
        if (level == 9)
        {
            stockStep = 0;
            limitStep = 0;
            if (difficulty == 0)
            {
                stock = 3;
                limit = 3;
            }
            else
            {
                stock = 5;
                limit = 5;
            }
        }
        // Wave i gets interval - 0.475·i, stock + stockStep·i and limit + limitStep·i. Level 1 on
        // normal difficulty gives intervals 4.3/3.825/3.35, stocks 27/33/39 and caps 19/23/27.
        for (int i = 0; i < 3; i++)
        {
            spawnInterval[i] = interval - intervalStep*i;
            enemyStock[i] = stock + stockStep*i;
            enemyLimit[i] = limit + limitStep*i;
        }
    }

    /// <summary>
    /// Tutorial steps 0 to 3 replace wave 0's table, stock, cap and interval, raise level event 9,
    /// then start wave 0. In steps 2 and 3 the stock is above the cap of 10, so some enemies appear
    /// only after others fall.
    /// </summary>
    public virtual void startTutorialWave(int com)
    {
        if (com == 0)
        {
            enemyChance_0 = new int[]
            {
                100,
                0,
                0,
                0,
                0,
                0
            };
            enemyStock[0] = 6;
            enemyLimit[0] = 6;
            spawnInterval[0] = 3f;
        }
        if (com == 1)
        {
            enemyChance_0 = new int[]
            {
                100,
                0,
                0,
                0,
                0,
                0
            };
            enemyStock[0] = 10;
            enemyLimit[0] = 10;
            spawnInterval[0] = 3f;
        }
        if (com == 2)
        {
            enemyChance_0 = new int[]
            {
                50,
                50,
                0,
                0,
                0,
                0
            };
            enemyStock[0] = 12;
            enemyLimit[0] = 10;
            spawnInterval[0] = 3f;
        }
        if (com == 3)
        {
            enemyChance_0 = new int[]
            {
                50,
                50,
                0,
                0,
                0,
                0
            };
            enemyStock[0] = 14;
            enemyLimit[0] = 10;
            spawnInterval[0] = 3f;
        }
        ((SCR_level) GetComponent(typeof (SCR_level))).@event(9);
        startWave(0);
    }

    public virtual void startWave(int newWave)
    {
        wave = newWave;
        spawnOn = true;
        // Zeroing the weights stops the last wave's weights from biasing the first picks of this
        // one.
        for (int i = 0; i < enemyChance.Length; i++)
        {
            enemyChance[i] = 0;
        }
        if (wave == 0)
        {
            // This assigns the table array itself, so enemyChancePlus and enemyChance_0 are the
            // same array.
            enemyChancePlus = enemyChance_0;
        }
        if (wave == 1)
        {
            enemyChancePlus = enemyChance_1;
        }
        if (wave == 2)
        {
            enemyChancePlus = enemyChance_2;
        }
    }

    /// <summary>
    /// Uses wave 2's stock and cap for the checks in generateEnemy. It places count type-6 enemies
    /// on a ring of radius 5.5 around the origin, offset by half a step; with 3 enemies they stand
    /// at yaws 60°, 180° and 300°. It does not change spawnOn.
    /// </summary>
    public virtual void startFinalWave(int difficulty)
    {
        wave = 2;
        GameObject finalDirObj = new GameObject("dir_final");
        int count = 3;
        if (difficulty == 1)
        {
            count = 5;
        }
        Vector3[] positions = new Vector3[count];
        Quaternion[] directions = new Quaternion[count];
        float distance = 5.5f;
        float angleStep = 360f/count;
        float angleOffset = angleStep*0.5f;
        for (int i = 0; i < count; i++)
        {
            finalDirObj.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
            finalDirObj.transform.Rotate(Vector3.up * (i * angleStep + angleOffset));
            positions[i] = finalDirObj.transform.forward*distance;
            // The extra 180° turn makes each enemy face back toward the centre of the ring.
            finalDirObj.transform.Rotate(Vector3.up * 180f);
            directions[i] = finalDirObj.transform.rotation;
        }
        for (int j = 0; j < count; j++)
        {
            generateEnemy(6, positions[j], directions[j]);
        }
    }

    public virtual void Update()
    {
        if (spawnOn)
        {
            updateSpawn();
        }
        // When the one-second cry window runs out, the count is reset so that the next death cries
        // again.
        if (deathSoundCD > 0f)
        {
            deathSoundCD -= Time.deltaTime;
            if (deathSoundCD <= 0f)
            {
                deathSoundCD = 0f;
                deathSoundCount = 0;
            }
        }
        // Runs every frame even with spawning off, so sounds queued at the end of a wave still
        // play.
        updateSound();
    }

    private void updateSpawn()
    {
        counter += Time.deltaTime;
        // The counter resets only after a spawn; the index needs wave to be 0, 1 or 2.
        if (counter > spawnInterval[wave])
        {
            generateGroup();
            counter = 0f;
        }
    }

    private void generateGroup()
    {
        // A chosen point is set to 5 and counted down at the start of each later call, so it is
        // skipped for the next four groups and free again on the fifth. At most four of the eight
        // points are locked at once, so the loop below always finds a free one.
        for (int i = 0; i < spawnPosUsed.Length; i++)
        {
            if (spawnPosUsed[i] > 0)
            {
                spawnPosUsed[i] = spawnPosUsed[i] - 1;
            }
        }
        int spawnIndex = -1;
        while (spawnIndex == -1)
        {
            int candidate = UnityEngine.Random.Range(0, spawnPosUsed.Length);
            if (spawnPosUsed[candidate] == 0)
            {
                spawnIndex = candidate;
            }
        }
        spawnPosUsed[spawnIndex] = 5;
        GameObject spawnDirObj = new GameObject("dir_spawn");
        int enemyType = getEnemyType();
        // Two lookups: type, then tier, then size range. For example, level 1 type 0 is tier 2, so
        // Range(3, 5) gives 3 or 4; the +1 makes the max inclusive.
        int groupSize = UnityEngine.Random.Range(enemyGroupSizeMin[enemyGroupSize[enemyType]],
            enemyGroupSizeMax[enemyGroupSize[enemyType]] + 1);
        // Start angle per group size: pairs sit at 90° and 270°, side by side across the facing;
        // fours sit on the diagonals; sixes start at 30°.
        float[] angleOffsets = new float[6];
        angleOffsets = new float[]
        {
            0f,
            90f,
            0f,
            45f,
            0f,
            30f
        };
        float spacing = 0.8f;
        float angleStep = 360f/groupSize;
        for (int j = 0; j < groupSize; j++)
        {
            // Position and rotation are reset for each member so the offsets don't add up. Each
            // enemy stands 0.8 units from the point and takes the point's facing, not its ring
            // direction.
            spawnDirObj.transform.position = spawnPos[spawnIndex];
            spawnDirObj.transform.rotation = spawnDir[spawnIndex];
            spawnDirObj.transform.Rotate(Vector3.up * (angleStep*j));
            spawnDirObj.transform.Rotate(Vector3.up * angleOffsets[groupSize - 1]);
            spawnDirObj.transform.position = spawnDirObj.transform.position + spawnDirObj.transform.forward*spacing;
            // Members past the wave's stock or cap are dropped, so a group can come out smaller
            // than groupSize.
            generateEnemy(enemyType, spawnDirObj.transform.position, spawnDir[spawnIndex]);
        }
        UnityEngine.Object.Destroy(spawnDirObj);
    }

    /// <summary>
    /// Each pick adds the type's increment plus a random 0 to 4 to every type with a positive
    /// increment. The highest total wins, ties going to the lower index, and its total is reset.
    /// With 60/40: the first pick gives A≈60, B≈40, so A; the second gives A≈60, B≈80, so B; the
    /// third gives A≈120, B≈40, so A. Types thus come up roughly in proportion to their weights. If
    /// no increment is positive, the result is type 0.
    /// </summary>
    private int getEnemyType()
    {
        int result = default (int);
        int highest = -1;
        for (int i = 0; i < enemyChance.Length; i++)
        {
            if (enemyChancePlus[i] > 0)
            {
                int bonus = UnityEngine.Random.Range(0, 5);
                enemyChance[i] = enemyChance[i] + (enemyChancePlus[i] + bonus);
                if (enemyChance[i] > highest)
                {
                    highest = enemyChance[i];
                    result = i;
                }
            }
        }
        enemyChance[result] = 0;
        return result;
    }

    private void generateEnemy(int type, Vector3 pos, Quaternion dir)
    {
        // Spawns only while the current wave has stock and the live count is below its cap.
        // enemyObj and enemyTex are indexed by type, so type 6 needs a seventh entry.
        if (enemyStock[wave] > 0 && enemyTotal < enemyLimit[wave])
        {
            // The facing is passed through SCR_enemy.startUp rather than set on the new instance.
            GameObject enemyInstance = (GameObject) UnityEngine.Object.Instantiate(enemyObj[type], pos, new Quaternion(0f, 0f, 0f, 0f));
            ((SCR_enemy) enemyInstance.GetComponent(typeof (SCR_enemy))).startUp(type, enemyTex[type], dir, edge);
            enemyStock[wave] = enemyStock[wave] - 1;
            enemyTotal++;
        }
    }

    public virtual void enemyDefeated(int attackType, GameObject victor, GameObject enemy, int deathSound)
    {
        enemyTotal--;
        GameObject player = GameObject.FindWithTag("Player");
        playSound(1, enemy.transform.position.x);
        bool playDeathCry = false;
        // Cries are throttled during fast kills: the first kill cries, the next two don't, and the
        // count wraps at 3 so the fourth cries and restarts the one-second window.
        if (deathSoundCD == 0 || deathSoundCount == 0)
        {
            playDeathCry = true;
            deathSoundCD = 1f;
        }
        deathSoundCount++;
        if (deathSoundCount == 3)
        {
            deathSoundCount = 0;
        }
        // The wave ends only when no enemy is alive and the stock is spent, and not after a game
        // over. This path needs an object tagged "Player" with SCR_ninjaControl.
        if (enemyTotal == 0 && enemyStock[wave] == 0 && !((SCR_level) GetComponent(typeof (SCR_level))).gameover)
        {
            GameObject camDynamic =
                (GameObject)
                    UnityEngine.Object.Instantiate(camDynamicObj, Vector3.zero, new Quaternion(0f, 0f, 0f, 0f));
            ((SCR_camDynamic) camDynamic.GetComponent(typeof (SCR_camDynamic))).startUp(attackType, victor.transform,
                enemy.transform);
            ((SCR_ninjaControl) player.GetComponent(typeof (SCR_ninjaControl))).alive = false;
            spawnOn = false;
            playDeathCry = true;
            // Level 0 reports the clear to the tutorial instead of raising level event 0.
            if (level > 0)
            {
                ((SCR_level) GetComponent(typeof (SCR_level))).@event(0);
            }
            else
            {
                ((SCR_level) GetComponent(typeof (SCR_level))).@event(8);
                ((SCR_tutorial) GetComponent(typeof (SCR_tutorial))).waveCleared();
            }
        }
        if (playDeathCry)
        {
            // deathSound picks one of the robotCry channels, 11 to 14, so the expected range is 0
            // to 3.
            playSound(11 + deathSound, enemy.transform.position.x);
        }
        enemiesDefeated++;
    }

    public virtual int getEnemiesDefeated()
    {
        return enemiesDefeated;
    }

    public virtual void enemyExplode(int type, Vector3 pos)
    {
        // Lifts the effects slightly above the enemy's position.
        pos.y += 0.05f;
        float scale = explodeScale[type];
        // Starts at 1 because explodeObj[0] is the scrap prefab used below.
        for (int i = 1; i < exTotal; i++)
        {
            GameObject explosion =
                (GameObject)
                    UnityEngine.Object.Instantiate(explodeObj[i], pos, new Quaternion(0f, 0f, 0f, 0f));
            // Effects 1 and 2 get their particle size scaled; effect 1 also gets its vertical
            // world speed and random speed scaled, so bigger types throw higher.
            if (i == 1 || i == 2)
            {
                ((ParticleEmitter) explosion.GetComponent(typeof (ParticleEmitter))).minSize =
                    ((ParticleEmitter) explosion.GetComponent(typeof (ParticleEmitter))).minSize*scale;
                ((ParticleEmitter) explosion.GetComponent(typeof (ParticleEmitter))).maxSize =
                    ((ParticleEmitter) explosion.GetComponent(typeof (ParticleEmitter))).maxSize*scale;
                if (i == 1)
                {
                    float velocityY =
                        ((ParticleEmitter) explosion.GetComponent(typeof (ParticleEmitter))).worldVelocity.y*scale;
                    Vector3 worldVelocity = ((ParticleEmitter) explosion.GetComponent(typeof (ParticleEmitter))).worldVelocity;
                    worldVelocity.y = velocityY;
                    ((ParticleEmitter) explosion.GetComponent(typeof (ParticleEmitter))).worldVelocity = worldVelocity;
                    ((ParticleEmitter) explosion.GetComponent(typeof (ParticleEmitter))).rndVelocity
                        =
                        ((ParticleEmitter) explosion.GetComponent(typeof (ParticleEmitter))).rndVelocity
                        *scale;
                }
            }
        }
        // For example, type 3 throws 6 pieces 60° apart from a random start yaw. Each piece is
        // tilted upward by 25° to 85° and uses one of the first two scrap meshes.
        if (!limitParticles)
        {
            GameObject scrapDirObj = new GameObject("dir_ex");
            float startAngle = UnityEngine.Random.Range(0f, 360f);
            float angleStep = 360f/scrapTotal[type];
            for (int j = 0; j < scrapTotal[type]; j++)
            {
                scrapDirObj.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
                float angle = startAngle + angleStep*j;
                int meshIndex = UnityEngine.Random.Range(0, 2);
                scrapDirObj.transform.Rotate(Vector3.up * angle);
                float pitch = UnityEngine.Random.Range(25f, 85f);
                scrapDirObj.transform.Rotate(Vector3.right * -pitch);
                GameObject scrap =
                    (GameObject)
                        UnityEngine.Object.Instantiate(explodeObj[0], pos, new Quaternion(0f, 0f, 0f, 0f));
                ((SCR_scrapMetal) scrap.GetComponent(typeof (SCR_scrapMetal))).startUp(
                    scrapDirObj.transform.forward, scrapMesh[meshIndex], scrapTex);
            }
            UnityEngine.Object.Destroy(scrapDirObj);
        }
        playSound(0, pos.x);
    }

    public virtual void createImpact(int type, float sc, Vector3 pos)
    {
        if (!limitParticles)
        {
            // Sinks the effect by 0.15 times the scale; sc 2 lowers it by 0.3.
            float drop = 0.15f;
            drop *= sc;
            pos.y -= drop;
            GameObject impact =
                (GameObject)
                    UnityEngine.Object.Instantiate(impactObj, pos, new Quaternion(0f, 0f, 0f, 0f));
            ParticleEmitter particleEmitter = (ParticleEmitter) impact.GetComponent(typeof (ParticleEmitter));
            particleEmitter.minSize = particleEmitter.minSize*sc;
            particleEmitter.maxSize = particleEmitter.maxSize*sc;
            particleEmitter.worldVelocity = particleEmitter.worldVelocity*sc;
            particleEmitter.rndVelocity = particleEmitter.rndVelocity*sc;
        }
        // Types 0 to 2 map to the light, medium and heavy impact channels, 2 to 4. The sound plays
        // even when particles are limited.
        playSound(type + 2, pos.x);
    }

    /// <summary>
    /// Only flags the channel; repeated calls before its next play merge into one sound at the
    /// latest x.
    /// </summary>
    public virtual void playSound(int type, float xx)
    {
        sndOn[type] = 1;
        sndX[type] = xx;
    }

    /// <summary>
    /// All counters start at 0 and tick together, so every channel can play only on every third
    /// frame, and a queued sound waits up to three frames.
    /// </summary>
    private void updateSound()
    {
        for (int i = 0; i < sndOn.Length; i++)
        {
            sndCD[i] = sndCD[i] + 1;
            if (sndCD[i] == 3)
            {
                sndCD[i] = 0;
                if (sndOn[i] > 0)
                {
                    SND[i].playRandomDist(sndX[i]);
                    sndOn[i] = 0;
                }
            }
        }
    }

    public virtual void @event(int com)
    {
        // Only code 0, which stops spawning, is handled; other codes do nothing.
        if (com == 0)
        {
            spawnOn = false;
        }
    }

}
