using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 벽돌 관리 매니저
/// </summary>
public class BrickManager : MonoBehaviour
{
    // [ Brick Prefab ]
    // Brick class
    // Use getter only this class.
    // Getter
    [Header("Brick Prefabs")]
    public Brick prefabBrick = null;

    // [ BlackHole Prefab ]
    // BlackHole class
    // Use getter only this class.
    // Getter
    public BlackHole prefabBlackHole = null;

    // [ Reflect Prefab ]
    // ReflectShield class
    // Use getter only this class.
    // Getter
    public ReflectShield prefabReflect = null;


    // [ Bonus Ball ]
    // Bonus Ball Prefab.
    // BonusBall class
    // Use getter only this class.
    // Getter
    public BonusBall prefabBonus = null;

    // [ Bonus Dummy Prefab ]
    // BonusDummy class
    // Use getter only this class.
    // Getter
    public BonusDummy prefabBonusDummy = null;

    // [ Stage Manager ]
    // StageManager class
    // Use getter only this class.
    // Setter
    [Header("Managers")]
    public StageManager stageManager = null;

    // [ Ball Manager ]
    // BallManager class
    // Use getter only this class.
    // Setter
    public BallManager ballManager = null;

    // [ Brick Counter ]
    // BrickCounter class
    // Use getter only this class.
    // Setter
    public BrickCounter brickCounter = null;

    // [ One Damage Bomb ]
    // Bomb action for one damage or not.
    public bool isOneDamageBomb = false;

    // [ Particle UI ]
    // ParticleSystem class
    // All Clear particle effect
    // Use getter only this class.
    // Setter
    [Header("Effects")]
    public ParticleSystem particleAllClear = null;

    ////////////////////////////////////////
    // UI Elements
    ////////////////////////////////////////
    // [ RankSmall UI ]
    // RankSmall class
    // Use getter only this class.
    // Setter
    [Header("UI")]
    public RankSmall rankUI = null;

    // [ width ]
    // Width of the area where the vertical grid lines.
    // Area width exclusive boundary.
    // Getter, Setter
    // [ height ]
    // Height of the area where the horizontal grid lines.
    // Area height exclusive boundary.
    // Getter, Setter
    [Header("Bricks Area")]
    public float width = 600;
    /// <summary>
    /// Default area is 600 by 720, which with the default 100 by 60 brick gives a grid of 6 columns
    /// and 12 rows.
    /// </summary>
    public float height = 720;

    // [ brickWidth ]
    // Value for the width of the brick.
    // Getter, Setter
    // [ brickHeight ]
    // Value for the height of the brick.
    // Getter, Setter
    [Header("Brick Size")]
    public float brickWidth = 100.0f;
    public float brickHeight = 60.0f;

    // [ rows ]
    // The height count of the cell.
    // [ columns ]
    // Width count of the cell.
    // Automatically calculated on the Init method.
    // Getter
    private int columns = 1;
    private int rows = 1;

    // [ startHeight ]
    // Value for the start position of Brick objects.
    // Getter, Setter
    private float startHeight = 720.0f;

    // [ brickObjects ]
    // List <Brick> class
    // The reserved objects.
    private List<Brick> brickObjects = new List<Brick>();

    // [ blackholeObjects ] 
    // List <BlackHole> class
    // The Reserved objects of BlackHole
    private List<BlackHole> blackHoleObjects = new List<BlackHole>();

    // [ reflectObjects ]
    // List <Reflect> class
    // The reserved objects of Reflect
    private List<ReflectShield> reflectObjects = new List<ReflectShield>();

    // [ bonusObjects ]
    // List <BonusBall> class
    // The reserved objects.
    private List<BonusBall> bonusObjects = new List<BonusBall>();

    // [ dummyObjects ]
    // List<BonusDummy> class
    // The reserved objects.
    private List<BonusDummy> dummyObjects = new List<BonusDummy>();

    // [ visibleBricks ]
    // List <Brick> class
    // The visible objects.
    private List<Brick> visibleBricks = new List<Brick>();

    // [ MoveCompleteBricks ]
    // List <Brick> Class
    // This collection indicates the completion of all the agreed upon behavior.
    private List<Brick> MoveCompleteBricks = new List<Brick>();

    // [ removeBricks ]
    // List <Brick> class
    // The temp remove objects.
    private List<Brick> removeBricks = new List<Brick>();

    // [ visibleBlackHole ]
    // List <BlackHole> Class
    // The visible BlackHole.
    private List<BlackHole> visibleBlackHole = new List<BlackHole>();

    // [ removeBlackHole ]
    // List <BlackHole> Class
    // The temp remove BlackHole.
    private List<BlackHole> removeBlackHole = new List<BlackHole>();

    // [ visibleReflectShield ]
    // List <ReflectShield> Class
    // The visible Reflect.
    private List<ReflectShield> visibleReflectShield = new List<ReflectShield>();

    // [ removeReflectShield ]
    // List <ReflectShield> Class
    // The temp remove Reflect.
    private List<ReflectShield> removeReflectShield = new List<ReflectShield>();

    // [ visibleBonus ]
    // List <BonusBall> class
    // The visible objects.
    private List<BonusBall> visibleBonus = new List<BonusBall>();

    // [ removeBalls ]
    // List <BonusBall> class
    // The temp remove objects.
    private List<BonusBall> removeBalls = new List<BonusBall>();

    // [ visibleBonusDummy ]
    // List<BonusDummy> class
    // The visible objects.
    private List<BonusDummy> visibleBonusDummy = new List<BonusDummy>();

    // [ positionX ]
    // float array
    // The x position of the columns of bricks is stored randomly.
    private float[] positionX = null;

    // [ rowCount ]
    // Row count numbers.
    // Getter, Setter
    private int rowCount = 0;

    // [ isInit ]
    // Indicator of the completion of Brick objects.
    // Getter
    private bool isInit = false;

    // [ isAllGold ]
    // The status value when all bricks are gold bricks.
    // Getter, Setter
    private bool isAllGold = false;

    /// <summary>
    /// Initialization
    /// </summary>
    public void Init(int startRow, BrickData backupData = null)
    {
        // Width / Height calc
        columns = (int)(width / brickWidth);
        // 600 / 100 gives 6 columns and 720 / 60 gives 12 rows. Both truncate, so any leftover
        // width or height is simply not used.
        rows = (int)(height / brickHeight);
        positionX = new float[columns];
        for (int i = 0; i < positionX.Length; i++)
        {
            // Local x of each column centre, counted from the left edge. With width 600 and brick
            // width 100 this gives -250, -150, -50, 50, 150, 250.
            positionX[i] = -(width / 2) + (i * brickWidth) + (brickWidth / 2.0f);
        }

        // Calculate a initial values
        startHeight = (height / 2.0f - brickHeight / 2.0f);
        
        // Backup data
        if (backupData != null)
        {
            // A restored round takes its row count from the backup instead of from startRow.
            RestoreData(backupData);
        }
        else if (GameManager.Instance != null)
        {
            // A start row of N stores N - 1, because CreateBricksAsync adds one after spawning
            // each row, so the first row spawned is numbered N.
            rowCount = MD5Value.Instance.SetInt("Score", startRow - 1);
        }
        else
        {
            rowCount = MD5Value.Instance.SetInt("Score", 0);
        }

        // Cleared after any restore, so a round restored mid all-clear never begins with a row of
        // gold bricks.
        isAllGold = false;
    }
    /// <summary>
    /// change bricks.
    /// </summary>
    /// <param name="brick"></param>
    /// <param name="bonus"></param>
    /// <param name="dummy"></param>
    public void SetTheme(Brick brick, BonusBall bonus, BonusDummy dummy)
    {
        if(brick != null)
        {
            prefabBrick = brick;
        }
        // Bonus and dummy prefabs are replaced only when one is already assigned, so a theme
        // cannot add a bonus or dummy to a setup that has none. The brick prefab is replaced
        // whenever one is given.
        if (prefabBonus != null && bonus != null)
        {
            prefabBonus = bonus;
        }
        if (prefabBonusDummy != null && dummy != null)
        {
            prefabBonusDummy = dummy;
        }
    }

    /// <summary>
    /// Reservation getter
    /// Find the inactive object in the current objects container, and returns the object.
    /// And finding the active object, create new a object.
    /// </summary>
    public Brick GetBrick()
    {
        Brick currentGameObject = null;
        for (int i = 0; i < brickObjects.Count; i ++)
        {
            currentGameObject = brickObjects[i];
            if(!currentGameObject.gameObject.activeInHierarchy)
            {
                // Pooling: the first inactive instance is reused as it is. Callers must set its
                // position and call Init before they activate it.
                return currentGameObject;
            }
        }

        // All objects are activated.
        // New and create object.
        currentGameObject = Instantiate(prefabBrick);
        // Instances are parented to this manager with world position kept, so the pool stays under
        // one object.
        currentGameObject.transform.SetParent(transform, true);
        brickObjects.Add(currentGameObject);
        return currentGameObject;
    }
    /// <summary>
    /// Get bonus ball
    /// </summary>
    /// <returns></returns>
    public BonusBall GetBonusBall()
    {
        BonusBall currentGameObject = null;
        for (int i = 0; i < bonusObjects.Count; i++)
        {
            currentGameObject = bonusObjects[i];
            if (!currentGameObject.gameObject.activeInHierarchy)
            {
                return currentGameObject;
            }
        }

        // All objects are activated.
        // New and create object.
        currentGameObject = Instantiate(prefabBonus);
        currentGameObject.transform.SetParent(transform, true);
        bonusObjects.Add(currentGameObject);
        return currentGameObject;
    }
    /// <summary>
    /// Get Bonus dummy ball
    /// </summary>
    /// <returns></returns>
    public BonusDummy GetBonusDummy()
    {
        BonusDummy currentGameObject = null;
        // Returns null when no dummy prefab is set, and RemoveBonusTemp checks for that. The black
        // hole and reflect getters behave the same way.
        if(prefabBonusDummy != null)
        {
            for (int i = 0; i < dummyObjects.Count; i++)
            {
                currentGameObject = dummyObjects[i];
                if (!currentGameObject.gameObject.activeInHierarchy)
                {
                    return currentGameObject;
                }
            }

            // All objects are activated.
            // New and create object.
            currentGameObject = Instantiate(prefabBonusDummy);
            currentGameObject.transform.SetParent(transform, true);
            dummyObjects.Add(currentGameObject);
        }
        return currentGameObject;
    }

    /// <summary>
    /// BlackHole Getter
    /// </summary>
    /// <returns></returns>
    public BlackHole GetBlackHole()
    {
        BlackHole currentGameObject = null;
        if (prefabBlackHole != null)
        {
            for (int i = 0; i < blackHoleObjects.Count; i++)
            {
                currentGameObject = blackHoleObjects[i];
                if (!currentGameObject.gameObject.activeInHierarchy)
                {
                    return currentGameObject;
                }
            }

            // All objects are activated.
            // New and create object.
            currentGameObject = Instantiate(prefabBlackHole);
            currentGameObject.transform.SetParent(transform, true);
            blackHoleObjects.Add(currentGameObject);
        }
        return currentGameObject;
    }

    /// <summary>
    /// Reflect Getter
    /// </summary>
    /// <returns></returns>
    public ReflectShield GetReflect()
    {
        ReflectShield currentGameObject = null;
        if (prefabReflect != null)
        {
            for (int i = 0; i < reflectObjects.Count; i++)
            {
                currentGameObject = reflectObjects[i];
                if (!currentGameObject.gameObject.activeInHierarchy)
                {
                    return currentGameObject;
                }
            }

            // All objects are activated.
            // New and create object.
            currentGameObject = Instantiate(prefabReflect);
            currentGameObject.transform.SetParent(transform, true);
            reflectObjects.Add(currentGameObject);
        }
        return currentGameObject;
    }

    /// <summary>
    /// Create to bricks.
    /// </summary>
    public void CreateBricks()
    {
        // Started by name, so the string must match the coroutine method's name exactly.
        StartCoroutine("CreateBricksAsync");
    }

    /// <summary>
    /// Restore by backup data.
    /// </summary>
    /// <param name="data"></param>
    private void RestoreData(BrickData data)
    {
        // Each record's position string is split on a comma and parsed with float.Parse using the
        // invariant culture, as GetBackupData writes it, so a comma decimal separator never
        // appears.
        if (data != null)
        {
            rowCount = MD5Value.Instance.SetInt("Score", data.rowCount);
            for (int i = 0; i < data.bricks.Length; i++)
            {
                if (data.bricks[i].type == 0)
                {
                    // Normal brick
                    Brick temp = GetBrick();
                    string[] pos = data.bricks[i].position.Split(',');
                    temp.transform.position = new Vector3(float.Parse(pos[0], CultureInfo.InvariantCulture), float.Parse(pos[1], CultureInfo.InvariantCulture), 0);
                    // Brick counters are handed out again on restore, so counter state does not
                    // come from the backup.
                    temp.Init(data.bricks[i].etc, data.bricks[i].hp, brickCounter.GetCounter());
                    temp.gameObject.SetActive(true);
                    visibleBricks.Add(temp);
                }
                else if (data.bricks[i].type == 1)
                {
                    // Black hole
                    BlackHole temp = GetBlackHole();
                    string[] pos = data.bricks[i].position.Split(',');
                    temp.transform.position = new Vector3(float.Parse(pos[0], CultureInfo.InvariantCulture), float.Parse(pos[1], CultureInfo.InvariantCulture), 0);
                    temp.Init(data.bricks[i].hp, brickCounter.GetCounter());
                    temp.gameObject.SetActive(true);
                    visibleBlackHole.Add(temp);
                }
                else if (data.bricks[i].type == 2)
                {
                    // Reflect shield
                    ReflectShield temp = GetReflect();
                    string[] pos = data.bricks[i].position.Split(',');
                    temp.transform.position = new Vector3(float.Parse(pos[0], CultureInfo.InvariantCulture), float.Parse(pos[1], CultureInfo.InvariantCulture), 0);
                    temp.Init(data.bricks[i].hp, brickCounter.GetCounter());
                    temp.gameObject.SetActive(true);
                    visibleReflectShield.Add(temp);
                }
                else if (data.bricks[i].type == 3)
                {
                    // bonus
                    BonusBall temp = GetBonusBall();
                    string[] pos = data.bricks[i].position.Split(',');
                    temp.transform.position = new Vector3(float.Parse(pos[0], CultureInfo.InvariantCulture), float.Parse(pos[1], CultureInfo.InvariantCulture), 0);
                    temp.Init();
                    temp.gameObject.SetActive(true);
                    visibleBonus.Add(temp);
                }
                else if (data.bricks[i].type == 4)
                {
                    // dummy
                    BonusDummy temp = GetBonusDummy();
                    string[] pos = data.bricks[i].position.Split(',');
                    // The saved position of a dummy is ignored. A restored dummy is sent straight
                    // to the ball position to be picked up.
                    temp.gameObject.SetActive(true);
                    temp.Pickup(ballManager.GetPosition());
                    visibleBonusDummy.Add(temp);
                }
            }
            if (rankUI != null)
            {
                rankUI.UpdateScoreText(rowCount);
            }
        }
    }

    /// <summary>
    /// Get the current data for backup.
    /// </summary>
    /// <returns></returns>
    public BrickData GetBackupData()
    {
        BrickData returnData = new BrickData();
        returnData.rowCount = rowCount;

        List<BrickDataInfo> brickDatas = new List<BrickDataInfo>();
        for (int i = 0; i < visibleBricks.Count; i ++)
        {
            BrickDataInfo temp = new BrickDataInfo();
            temp.type = 0;
            temp.hp = visibleBricks[i].GetHP();
            // Position is stored as world x,y only. z is always restored as 0.
            temp.position = string.Format(CultureInfo.InvariantCulture, "{0},{1}", visibleBricks[i].transform.position.x, visibleBricks[i].transform.position.y);
            temp.etc = visibleBricks[i].GetBrickType();
            brickDatas.Add(temp);
         }

        for (int i = 0; i < visibleBlackHole.Count; i++)
        {
            BrickDataInfo temp = new BrickDataInfo();
            temp.type = 1;
            temp.hp = visibleBlackHole[i].GetHP();
            temp.position = string.Format(CultureInfo.InvariantCulture, "{0},{1}", visibleBlackHole[i].transform.position.x, visibleBlackHole[i].transform.position.y);
            // etc is -1 for every type except normal bricks, where it holds the brick type.
            temp.etc = -1;
            brickDatas.Add(temp);
        }

        for (int i = 0; i < visibleReflectShield.Count; i++)
        {
            BrickDataInfo temp = new BrickDataInfo();
            temp.type = 2;
            temp.hp = visibleReflectShield[i].GetHP();
            temp.position = string.Format(CultureInfo.InvariantCulture, "{0},{1}", visibleReflectShield[i].transform.position.x, visibleReflectShield[i].transform.position.y);
            temp.etc = -1;
            brickDatas.Add(temp);
        }

        for (int i = 0; i < visibleBonus.Count; i++)
        {
            bool isSkip = false;
            // Bonus balls that were already hit but not yet removed are left out of the backup, so
            // a restore does not bring back a collected bonus. Dummies are never written here.
            if (removeBalls.Count > 0)
            {
                for (int j = 0; j < removeBalls.Count; j ++)
                {
                    if (removeBalls[j] == visibleBonus[i])
                    {
                        isSkip = true;
                        break;
                    }
                }
                if (isSkip)
                {
                    continue;
                }
            }
            BrickDataInfo temp = new BrickDataInfo();
            temp.type = 3;
            temp.hp = -1;
            temp.position = string.Format(CultureInfo.InvariantCulture, "{0},{1}", visibleBonus[i].transform.position.x, visibleBonus[i].transform.position.y);
            temp.etc = -1;
            brickDatas.Add(temp);
        }

        returnData.bricks = brickDatas.ToArray();
        return returnData;
    }

    /// <summary>
    /// This method creates the bricks in a row.
    /// </summary>
    private IEnumerator CreateBricksAsync()
    {
        // Wait remove bricks.
        if (removeBricks.Count > 0)
        {
            // Row creation waits until every hit brick has been finally removed. Otherwise a brick
            // still on the way out would be moved down with the new row.
            while (removeBricks.Count > 0)
            {
                yield return null;
            }
        }
        // Wait remove bonusball.
        if (removeBalls.Count > 0)
        {
            while (removeBalls.Count > 0)
            {
                yield return null;
            }
        }
        // Any dummies still flying are sent to the ball, and the wait lasts until PickupDummy has
        // removed them all.
        if(ballManager != null && visibleBonusDummy != null)
        {
            for(int i = 0; i < visibleBonusDummy.Count; i ++)
            {
                visibleBonusDummy[i].Pickup(ballManager.GetPosition());
            }
            while (visibleBonusDummy.Count > 0)
            {
                yield return null;
            }
        }

        if(particleAllClear != null)
        {
            // Wait end of the particle effect.
            while (particleAllClear.isPlaying)
            {
                yield return null;
            }
        }

        // Swaps every slot with a random one so the new row uses shuffled columns. The shuffle
        // persists between rows because the array is reused.
        for (int i = 0; i < columns; i ++)
        {
            int rand = Random.Range(0, columns);
            float temp = positionX[i];
            positionX[i] = positionX[rand];
            positionX[rand] = temp;
        }


        // Calculate start position
        int createCount = 1;

        // Brick count per row grows with rowCount. Random.Range with int arguments excludes its
        // upper bound, so for row 12 the value of Random.Range(0, 2) + 2 is 2 or 3.
        if (rowCount <= 10)
        {
            createCount = Random.Range(0, 2) + 1;
        }
        else if (rowCount <= 20)
        {
            createCount = Random.Range(0, 2) + 2;
        }
        else if (rowCount <= 30)
        {
            createCount = Random.Range(0, 3) + 2;
        }
        else if (rowCount <= 50)
        {
            createCount = Random.Range(0, 2) + 3;
        }
        else if (rowCount <= 100)
        {
            createCount = Random.Range(0, 3) + 3;
        }
        else if (rowCount % 100 <= 10)
        {
            // In the first ten rows of each hundred, the count grows with the hundred. From 400
            // onward it is always 5.
            if (rowCount / 100 == 1)
                createCount = Random.Range(0, 4) + 2;
            else if (rowCount / 100 == 2)
                createCount = Random.Range(0, 3) + 3;
            else if (rowCount / 100 == 3)
                createCount = Random.Range(0, 2) + 4;
            else
                createCount = 5;
        }
        else if (rowCount % 100 <= 50)
        {
            createCount = Random.Range(0, 2) + 4;
        }
        else if (rowCount % 100 <= 60)
        {
            createCount = Random.Range(0, 3) + 3;
        }
        else
        {
            // Rows 161 to 199 get 4 or 5. This must stay below columns (6 by default), because the
            // bonus ball uses positionX[createCount].
            createCount = Random.Range(0, 2) + 4;
        }

        int goldIndex = -1;
        int brickIndex = 0;

        int blackHoleIndex = -1;
        int blackHoleFlag = 0;

        // 5 table create gold brick
        if((rowCount + 1) % 5 == 0)
        {
            // [Hard mode] 10 table create big gold brick
            if ((rowCount + 1) % 10 == 0)
            {
                brickIndex = 2;
            }
            else
            {
                brickIndex = 1;
            }
            goldIndex = Random.Range(0, createCount);
        }
        else if((rowCount + 1) % 7 == 0 && (rowCount + 1) % 35 != 0)
        {
            // 7 table create black hole
            blackHoleFlag = 0;
            blackHoleIndex = Random.Range(0, createCount);
        }
        else
        {
            brickIndex = 0;
        }
        // Create bricks.
        for (int i = 0; i < createCount; i++)
        {
            if (brickCounter != null)
            {
                // After an all-clear, the whole row is type 1 bricks, with no specials.
                if(isAllGold)
                {
                    Brick newBrick = GetBrick();
                    newBrick.transform.position = new Vector3(positionX[i], startHeight, 0);
                    newBrick.Init(1, (rowCount + 1), brickCounter.GetCounter());
                    visibleBricks.Add(newBrick);
                }
                else
                {
                    if (blackHoleIndex == i)
                    {
                        if (blackHoleFlag == 0)
                        {
                            ReflectShield newReflect = GetReflect();
                            newReflect.transform.position = new Vector3(positionX[i], startHeight, 0);
                            // A shield gets double HP. On row 14 that is 28.
                            newReflect.Init((rowCount + 1) * 2, brickCounter.GetCounter());
                            visibleReflectShield.Add(newReflect);
                        }
                        else
                        {
                            BlackHole newBlackHole = GetBlackHole();
                            newBlackHole.transform.position = new Vector3(positionX[i], startHeight, 0);
                            newBlackHole.Init((rowCount + 1), brickCounter.GetCounter());
                            visibleBlackHole.Add(newBlackHole);
                        }
                    }
                    else
                    {
                        Brick newBrick = GetBrick();
                        newBrick.transform.position = new Vector3(positionX[i], startHeight, 0);
                        if (brickIndex == 2 && i == goldIndex)
                        {
                            // With one-damage bombs, the big gold brick gets 1 HP and no counter.
                            newBrick.Init(2, isOneDamageBomb ? 1 : (rowCount + 1), isOneDamageBomb ? null : brickCounter.GetCounter());
                        }
                        else
                        {
                            newBrick.Init(brickIndex != 0 && i == goldIndex ? brickIndex : 0, (rowCount + 1), brickCounter.GetCounter());
                        }
                        visibleBricks.Add(newBrick);
                    }
                }
            }
            else
            {
                if (isAllGold)
                {
                    Brick newBrick = GetBrick();
                    newBrick.transform.position = new Vector3(positionX[i], startHeight, 0);
                    newBrick.Init(1, (rowCount + 1), null);
                    visibleBricks.Add(newBrick);
                }
                else
                {
                    if (blackHoleIndex == i)
                    {
                        if (blackHoleFlag == 0)
                        {
                            ReflectShield newReflect = GetReflect();
                            newReflect.transform.position = new Vector3(positionX[i], startHeight, 0);
                            newReflect.Init((rowCount + 1), null);
                            visibleReflectShield.Add(newReflect);
                        }
                        else
                        {
                            BlackHole newBlackHole = GetBlackHole();
                            newBlackHole.transform.position = new Vector3(positionX[i], startHeight, 0);
                            newBlackHole.Init((rowCount + 1), null);
                            visibleBlackHole.Add(newBlackHole);
                        }
                    }
                    else
                    {
                        Brick newBrick = GetBrick();
                        newBrick.transform.position = new Vector3(positionX[i], startHeight, 0);
                        if (brickIndex == 2 && i == goldIndex)
                        {
                            newBrick.Init(2, isOneDamageBomb ? 1 : (rowCount + 1), null);
                        }
                        else
                        {
                            newBrick.Init(brickIndex != 0 && i == goldIndex ? brickIndex : 0, (rowCount + 1), null);
                        }
                        visibleBricks.Add(newBrick);
                    }
                }
            }
        }
        isAllGold = false;

        // Create a Bonus ball
        BonusBall newBonusBall = GetBonusBall();
        newBonusBall.transform.SetParent(this.transform);
        // The bonus ball takes the first free shuffled slot after the bricks, so it never overlaps
        // one of them.
        newBonusBall.transform.position = new Vector3(positionX[createCount], startHeight, 0);
        newBonusBall.Init();
        visibleBonus.Add(newBonusBall);

        // Increase row count
        rowCount = MD5Value.Instance.AddToInt("Score", 1);
        if (rankUI != null)
        {
            rankUI.UpdateScoreText(rowCount);
        }

        // Move bricks position.
        foreach (BonusBall bonus in visibleBonus)
        {
            bonus.MoveBonusBall(false);
        }

        foreach (Brick brick in visibleBricks)
        {
            brick.MoveBrick(false);
        }

        foreach (BlackHole blackHole in visibleBlackHole)
        {
            blackHole.MoveBlackHole(false);
        }

        foreach (ReflectShield reflect in visibleReflectShield)
        {
            reflect.MoveReflect(false);
        }
    }
    /// <summary>
    /// This method registers a complete move object by the agreed.
    /// </summary>
    /// <param name="brick"></param>
    public void MoveEndBricks(Brick brick, bool isRevive)
    {
        if (MoveCompleteBricks != null)
        {
            MoveCompleteBricks.Add(brick);
            // One coroutine is started for each brick that finishes moving. Only the call that
            // brings the complete count up to the visible brick count does any work.
            StartCoroutine ("MoveEndBricksAsync", isRevive);
        }
    }

    /// <summary>
    /// This method configure after completion of the movement of the bricks.
    /// </summary>
    private IEnumerator MoveEndBricksAsync(bool isRevive)
    {
        // All movements of the objects completed.
        if(MoveCompleteBricks.Count == visibleBricks.Count)
        {
            if (ballManager != null && visibleBonusDummy != null)
            {
                for (int i = 0; i < visibleBonusDummy.Count; i++)
                {
                    visibleBonusDummy[i].Pickup(ballManager.GetPosition());
                }
                while (visibleBonusDummy.Count > 0)
                {
                    yield return null;
                }
            }
            // Process the control execute.
            if (stageManager != null)
            {
                if (!isRevive)
                {
                    // Uses visibleBricks[0], the oldest visible brick, as the lowest. If no bricks
                    // are visible, the count check passes with 0 == 0 and this index throws.
                    if (visibleBricks[0].transform.position.y < -(height / 2) + brickHeight)
                    {
                        // Game over when that brick is within one brick height of the bottom edge.
                        // With default sizes, that means below -300.
                        stageManager.GameOver();
                    }
                    else
                    {
                        stageManager.PlayGame();
                    }
                }
                else
                {
                    // After a revive, the game always resumes without the bottom check.
                    stageManager.PlayGame();
                }
            }
            // Clear the list.
            MoveCompleteBricks.Clear();
        }
    }
    /// <summary>
    /// This method removes the bricks temporarily.
    /// It is a stage between the ball launch and the vanishing of the brick.
    /// </summary>
    /// <param name="brick"></param>
    public void RemoveBrickTemp(Brick brick)
    {
        if (removeBricks != null)
        {
            removeBricks.Add(brick);
        }
        // All brick remove check.
        if(visibleBricks.Count - removeBricks.Count == 0)
        {
            if(particleAllClear != null)
            {
                particleAllClear.Play(true);
            }
			GameManager.PlayCoolSound();
            // The flag makes the next row all gold. CreateBricksAsync resets it afterwards.
            isAllGold = true;
        }
    }
    /// <summary>
    /// This method removes the bricks when the count of the HP had 0.
    /// </summary>
    /// <param name="brick"></param>
    public void RemoveBrick(Brick brick)
    {
        if (removeBricks != null)
        {
            // This is the final removal. It must follow RemoveBrickTemp, because CreateBricksAsync
            // waits for removeBricks to empty.
            removeBricks.Remove(brick);
        }
        if (visibleBricks != null)
        {
            visibleBricks.Remove(brick);
            brick.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// This method removes the bonus balls temporarily.
    /// It is a stage between the ball launch and the vanishing of the brick.
    /// </summary>
    /// <param name="bonus"></param>
    public void RemoveBonusTemp(BonusBall bonus)
    {
        if (removeBalls != null)
        {
            removeBalls.Add(bonus);
        }
        // Bonus ball remove check.
        // Create BonusDummy object on bonus destroy.
        if (bonus != null && ballManager != null)
        {
            BonusDummy temp = GetBonusDummy();
            if(temp != null)
            {
                // A hit bonus ball leaves behind a dummy that flies to the ball. It is cleared
                // through PickupDummy.
                temp.Init(bonus.transform.position, ballManager.GetPosition(), this);
                visibleBonusDummy.Add(temp);
            }
        }
    }
    /// <summary>
    /// This method removes the black hole temporarily.
    /// </summary>
    /// <param name="blackHole"></param>
    public void RemoveBlackHoleTemp(BlackHole blackHole)
    {
        if (removeBlackHole != null)
        {
            removeBlackHole.Add(blackHole);
        }
    }
    /// <summary>
    /// This method removes the reflect temporarily.
    /// </summary>
    /// <param name="reflect"></param>
    public void RemoveReflectTemp(ReflectShield reflect)
    {
        if (removeReflectShield != null)
        {
            removeReflectShield.Add(reflect);
        }
    }


    public void RemoveBonusBall(BonusBall bonus)
    {
        if (removeBalls != null)
        {
            removeBalls.Remove(bonus);
        }
        if (visibleBonus != null)
        {
            visibleBonus.Remove(bonus);
            bonus.gameObject.SetActive(false);
        }
    }
    public void RemoveBlackHole(BlackHole blackHole)
    {
        if (removeBlackHole != null)
        {
            removeBlackHole.Remove(blackHole);
        }
        if (visibleBlackHole != null)
        {
            visibleBlackHole.Remove(blackHole);
            blackHole.gameObject.SetActive(false);
        }
    }
    public void RemoveReflect(ReflectShield reflect)
    {
        if (removeReflectShield != null)
        {
            removeReflectShield.Remove(reflect);
        }
        if (visibleReflectShield != null)
        {
            visibleReflectShield.Remove(reflect);
            reflect.gameObject.SetActive(false);
        }
    }
    public void RemoveAllBricks()
    {
        if(removeBricks.Count > 0)
        {
            foreach(Brick brick in removeBricks)
            {
                brick.gameObject.SetActive(false);
            }
            removeBricks.Clear();
        }
        if (removeBalls.Count > 0)
        {
            foreach (BonusBall ball in removeBalls)
            {
                ball.gameObject.SetActive(false);
            }
            removeBalls.Clear();
        }
        if (removeBlackHole.Count > 0)
        {
            foreach (BlackHole blackHole in removeBlackHole)
            {
                blackHole.gameObject.SetActive(false);
            }
            removeBlackHole.Clear();
        }
        if (removeReflectShield.Count > 0)
        {
            foreach (ReflectShield reflect in removeReflectShield)
            {
                reflect.gameObject.SetActive(false);
            }
            removeReflectShield.Clear();
        }
        if (visibleBricks != null)
        {
            foreach (Brick brick in visibleBricks)
            {
                brick.gameObject.SetActive(false);
            }
            visibleBricks.Clear();
        }
        if (visibleBonus != null)
        {
            foreach (BonusBall ball in visibleBonus)
            {
                ball.gameObject.SetActive(false);
            }
            visibleBonus.Clear();
        }
        if (visibleBlackHole.Count > 0)
        {
            foreach (BlackHole blackHole in visibleBlackHole)
            {
                blackHole.gameObject.SetActive(false);
            }
            visibleBlackHole.Clear();
        }
        if (visibleReflectShield.Count > 0)
        {
            foreach (ReflectShield reflect in visibleReflectShield)
            {
                reflect.gameObject.SetActive(false);
            }
            visibleReflectShield.Clear();
        }
        if (visibleBonusDummy != null)
        {
            foreach (BonusDummy ball in visibleBonusDummy)
            {
                ball.gameObject.SetActive(false);
            }
            visibleBonusDummy.Clear();
        }

        if (particleAllClear != null && particleAllClear.isPlaying)
        {
            particleAllClear.Stop();
        }

        // Resets the score to 0 as well as emptying the board, and also returns pending objects to
        // their pools.
        rowCount = MD5Value.Instance.SetInt("Score", 0);
        isAllGold = false;
    }

    /// <summary>
    /// Bricks revive.
    /// </summary>
    public void ReviveBricks()
    {
        if (visibleBonus != null)
        {
            List<BonusBall> removeBonusBall = new List<BonusBall>();
            foreach (BonusBall bonus in visibleBonus)
            {
                // Anything with y at or above 720 / 2 - 60 * 4.5 = 90 (the top four rows and a
                // half) is removed. Everything else moves by the revive step, which the comments
                // describe as four lines down.
                if (bonus.transform.position.y >= height / 2 - brickHeight * 4.5f)
                {
                    // 위쪽 제거!
                    removeBonusBall.Add(bonus);
                }
                else
                {
                    // 4줄 아래로
                    bonus.MoveBonusBall(true);
                }
            }
            foreach (BonusBall ball in removeBonusBall)
            {
                RemoveBonusBall(ball);
            }
            removeBonusBall.Clear();
        }
        if (visibleBricks != null)
        {
            // This local list shadows the field removeBricks. Only RemoveBrick touches the field.
            List<Brick> removeBricks = new List<Brick>();
            foreach (Brick brick in visibleBricks)
            {
                if (brick.transform.position.y >= height / 2 - brickHeight * 4.5f)
                {
                    // 위쪽 제거!
                    removeBricks.Add(brick);
                }
                else
                {
                    // 4줄 아래로
                    brick.MoveBrick(true);
                }
            }
            foreach (Brick brick in removeBricks)
            {
                RemoveBrick(brick);
            }
            removeBricks.Clear();
        }
        if (visibleBlackHole != null)
        {
            List<BlackHole> removeBlackHole = new List<BlackHole>();
            foreach (BlackHole blackHole in visibleBlackHole)
            {
                if (blackHole.transform.position.y >= height / 2 - brickHeight * 4.5f)
                {
                    // 위쪽 제거!
                    removeBlackHole.Add(blackHole);
                }
                else
                {
                    // 4줄 아래로
                    blackHole.MoveBlackHole(true);
                }
            }
            foreach (BlackHole blackHole in removeBlackHole)
            {
                RemoveBlackHole(blackHole);
            }
            removeBlackHole.Clear();
        }
        if (visibleReflectShield != null)
        {
            List<ReflectShield> removeReflectShield = new List<ReflectShield>();
            foreach (ReflectShield reflect in visibleReflectShield)
            {
                if (reflect.transform.position.y >= height / 2 - brickHeight * 4.5f)
                {
                    // 위쪽 제거!
                    removeReflectShield.Add(reflect);
                }
                else
                {
                    // 4줄 아래로
                    reflect.MoveReflect(true);
                }
            }
            foreach (ReflectShield reflect in removeReflectShield)
            {
                RemoveReflect(reflect);
            }
            removeReflectShield.Clear();
        }
        // Takes 4 off the score to match the rows that were cleared, but does not clamp, so a
        // score below 4 goes negative.
        rowCount = MD5Value.Instance.AddToInt("Score", -4);
        if (rankUI != null)
        {
            rankUI.UpdateScoreText(rowCount);
        }
    }
    public void PickupDummy(BonusDummy dummy)
    {
        if (visibleBonusDummy != null && dummy != null)
        {
            dummy.gameObject.SetActive(false);
            visibleBonusDummy.Remove(dummy);
        }
    }


    /// <summary>
    /// Get the row count.
    /// </summary>
    /// <returns></returns>
    public int GetRowCount()
    {
        return rowCount;
    }

    /// <summary>
    /// Get count objects in the visible.
    /// </summary>
    public int GetVisibleCount()
    {
        // Black holes, shields and dummies are not counted.
        return visibleBricks.Count + visibleBonus.Count;
    }

    /// <summary>
    /// Get start position Y for bricks.
    /// </summary>
    public float GetStartHeight()
    {
        return startHeight;
    }

    /// <summary>
    /// Drawing debug grid lines.
    /// </summary>
    public void OnDrawGizmos()
    {
        // Recalculates the grid in the editor so changes made in the inspector show up. This also
        // overwrites the runtime values of columns and rows.
        columns = (int)(width / brickWidth);
        rows = (int)(height / brickHeight);
        float left = transform.position.x - width / 2;
        float right = transform.position.x + width / 2;
        float up = transform.position.y + height / 2;
        float down = transform.position.y - height / 2;

        Gizmos.DrawLine(new Vector3(left, up, transform.position.z), new Vector3(right, up, transform.position.z));
        Gizmos.DrawLine(new Vector3(left, down, transform.position.z), new Vector3(right, down, transform.position.z));
        Gizmos.DrawLine(new Vector3(left, up, transform.position.z), new Vector3(left, down, transform.position.z));
        Gizmos.DrawLine(new Vector3(right, up, transform.position.z), new Vector3(right, down, transform.position.z));
        for (int i = 1; i < rows; i++)
        {
            Gizmos.DrawLine(new Vector3(left, up - (brickHeight * i), transform.position.z), new Vector3(right, up - (brickHeight * i), transform.position.z));
            // Vertical lines are redrawn once for each horizontal line. The result is the same,
            // just with repeated draws.
            for (int j = 1; j < columns; j++)
            {
                Gizmos.DrawLine(new Vector3(left + (brickWidth * j), up, transform.position.z), new Vector3(left + (brickWidth * j), down, transform.position.z));
            }
        }
    }
}
