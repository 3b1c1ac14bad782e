/*
 * Spawns pucks and bonus objects on a grid of field nodes by marking cells and drawing random free
 * ones. Each generation pass resets interior nodes to priority 1. InitializationOfPuck then stamps
 * priority 0 around every active pooled object and priority 2 where fast movers are heading;
 * SearchingFreePosition counts cells, ChooseRandomFreeNode gathers the best priority available,
 * and Generating places a pooled object on one of them. FindProbability rolls each PucksData entry
 * and reschedules itself until the quota is spent, then schedules the no-argument CheckOtherPucks,
 * which adds a puck matching the lowest score when no two pucks share one. SpawnInvoke countdowns
 * in Spawns tick on every unpaused frame.
 */
using System.Collections.Generic;
using System.Linq;
using Assets._My_.Scripts;
using UnityEngine;

/// <summary>
/// One spawnable kind: Hash is the pool key passed to GetObjectByHash, and Probability is a
/// percentage that must exceed a roll in 0..100 for the kind to spawn in a FindProbability pass.
/// The range minimum, -0.1, never passes. Kinds whose Hash contains "P" count toward the per-move
/// quota.
/// </summary>
[System.Serializable]
public class PuckData
{
    public string Hash;
    [Range(-0.1f, 100f)]
    public float Probability;
}
/// <summary>
/// One row of the table read by GetCountToGenerate: while fewer than MaxCountOfPucksOnBoard pucks
/// are on the board, CountOfPuckToGenerate pucks are generated per move.
/// </summary>
[System.Serializable]
public class GenerationData
{
    public int MaxCountOfPucksOnBoard;
    public int CountOfPuckToGenerate;
}
public class GamePlayObjectsGenerator : MimelixMonoBehaviour
{
    #region Fields
    public GameObject Dot;
    public int STEP_COUNT = 12;
    
    /// <summary>
    /// These two counts of priority-1 and priority-2 cells are refreshed by SearchingFreePosition
    /// and read by ChooseRandomFreeNode to size its array.
    /// </summary>
    [HideInInspector]
    public int CountOfFreeNodeFirstPriority;
    [HideInInspector]
    public int CountOfFreeNodeSecondPriority;
    public List<PuckData> PucksData = new List<PuckData>();
    public int MinStartCountOfPucks = 1;
    public int MaxStartCountOfPucks = 2;
    /// <summary>
    /// Speed above which a puck's cells one velocity step ahead are marked priority 2, so new
    /// objects avoid its path while first-priority cells remain.
    /// </summary>
    public float MagnitudeOfVelosityNeededForAnaliz = 1.5f;
    /// <summary>
    /// Set by GetCountToGenerate and copied into the per-move quota by GeneratePuck().
    /// </summary>
    [HideInInspector]
    public int PucksToGenerate = 2;
    /// <summary>
    /// Rows are tested in array order, and the first whose threshold exceeds the board count wins;
    /// an empty array leaves PucksToGenerate unchanged.
    /// </summary>
    public GenerationData[] GenerationData;
    /// <summary>
    /// True from Init until SetSecondGenerating runs 0.6 s after a Generating call. While it is
    /// true and Spawns is empty, CheckOtherPucks(other) and PuckController.CheckCanMoving return
    /// early.
    /// </summary>
    [HideInInspector]
    public bool IsFirstGenerating;

    /// <summary>
    /// Spread of the occupied block in node indices, set to 3 by FindRadiusOfOccupiedSlots.
    /// </summary>
    private int mOccupiedRadiusInIndex;
    /// <summary>
    /// Objects still to place in the current pass; FindProbability decrements it and reschedules
    /// itself while it stays positive.
    /// </summary>
    private int mCountToGenerateOnMove = 1;
    private string CONST_NAME_PUCK = "Puck";
    /// <summary>
    /// Candidate cells of a single priority, filled by ChooseRandomFreeNode and indexed by the
    /// random pick in Generating and GeneratePuck(score).
    /// </summary>
    private NodeInfo[] mFreeNode;
    private int mCountOfGenerationStep;
    /// <summary>
    /// Pending delayed actions: Update ticks them, and each entry removes itself after firing.
    /// PuckController adds, clears and reloads entries.
    /// </summary>
    public List<SpawnInvoke> Spawns = new List<SpawnInvoke>();
    #endregion

    #region Properties
    /// <summary>
    /// Copy of PuckController.MaxCountOfPucks taken in Init; FindProbability stops spawning once
    /// the board reaches it.
    /// </summary>
    private int MaxCountOfPucks;
    #endregion

    #region Methods
    /// <summary>
    /// Единая точка входа к поискам свободных от пушков ячеек
    /// </summary>
    public void SearchingFreePosition()
    {		
        CountOfFreeNodeFirstPriority = 0;
		CountOfFreeNodeSecondPriority = 0;

        // Scans columns 1..CountX-3 and rows 1..CountZ-5. This is the same interior that
        // FreePositionOnStart resets and ChooseRandomFreeNode collects, so the counts equal the
        // number of cells that method will find.
        for (int i = 1; i < FieldGenerator.Instance.GetCountX() - 2; i++)
            for (int j = 1; j < FieldGenerator.Instance.GetCountZ() - 4; j++)
            {
                if (FieldGenerator.Instance.NodePosition[i, j].Priority == 1)
                    CountOfFreeNodeFirstPriority++;

                if (FieldGenerator.Instance.NodePosition[i, j].Priority == 2)
                    CountOfFreeNodeSecondPriority++;
            }
    }

    /// <summary>
    /// Метод освобождает все поле от "свободных ячеек".
    /// </summary>
    public void FreePositionOnStart()
    {
        int xCount = FieldGenerator.Instance.GetCountX() - 1;
        int zCount = FieldGenerator.Instance.GetCountZ() - 3;
        // With i < xCount - 1 and j < zCount - 1, the reset covers exactly the interior that
        // SearchingFreePosition scans; border cells are not touched.
        for (int i = 1; i < xCount - 1; i++)
            for (int j = 1; j < zCount - 1; j++)
                FieldGenerator.Instance.NodePosition[i, j].Priority = 1;
    }

    /// <summary>
    /// Метод ищет радиусы занятых ячеек, в зависимости от размера пушка
    /// </summary>
    private void FindRadiusOfOccupiedSlots()
    {
        int occupiedRadiusInMeters = 7;
        int puckSize = 10;
        // 10 - 7 gives 3, which OccupiedSlot uses as the spread around a puck's node.
        mOccupiedRadiusInIndex = puckSize - occupiedRadiusInMeters;
    }

    /// <summary>
    /// Метод используется при активации игры, инициализирует в дочерних группах ячеек значки обозначающие их статус
    /// </summary>
    public void Init()
    {
        GeneratorPauseController.Instance.CancelInvokeTimer(gameObject);

        // No quota is pending until FirstGenerating sets one through GeneratePuck(min, max).
        mCountToGenerateOnMove = 0;

        FindRadiusOfOccupiedSlots();
        IsFirstGenerating = true;
        MaxCountOfPucks = PuckController.Instance.MaxCountOfPucks;
        // Start sequence: FirstGenerating runs after 1 s and places the opening pucks, and the
        // CheckOtherPucks call at 3 s can add a matching puck.
        GeneratorPauseController.Instance.InvokeTimer(gameObject, FirstGenerating, 1f);

        GeneratorPauseController.Instance.InvokeTimer(gameObject, CheckOtherPucks, 3f); //Генериирует точку спавна при проигрыше когда остается два пушка
    }	

	void Update () 
	{
        // While paused, spawn countdowns freeze because no time is subtracted.
        if (Timer.Instance.Pause)
            return;

		for (int i = 0; i < Spawns.Count; i++) 
		{
			Spawns[i].Update(Time.deltaTime);
		}
	}

    /// <summary>
    /// Метод используется для подсчета и "обводки" ячеек пушком
    /// </summary>
    /// <param name="puck"></param>
    /// <param name="priority"></param>
    public void OccupiedSlot(IGenerate puck, int priority)
    {
        int xIndex = FieldGenerator.Instance.GetXIndexByPos(puck.Position);
        int yIndex = FieldGenerator.Instance.GetYIndexByPosition(puck.Position);

        // Worked example with radius 3 and centre index 10: the loops cover 6..12 on each axis,
        // four cells below the centre and two above. That is a 7 by 7 block with its four corners
        // skipped.
        int xIndexMin = xIndex - mOccupiedRadiusInIndex - 1;
        int xIndexMax = xIndex + mOccupiedRadiusInIndex;
        int yIndexMin = yIndex - mOccupiedRadiusInIndex - 1;
        int yIndexMax = yIndex + mOccupiedRadiusInIndex;

        int xNodeCount = FieldGenerator.Instance.GetCountX() - 2;
        int yNodeCount = FieldGenerator.Instance.GetCountZ() - 4;

        for (int i = xIndexMin; i < xIndexMax; i++)
        {
            for (int j = yIndexMin; j < yIndexMax; j++)
            {
                //Обрезание угловных ячеек
                if ((i == xIndexMin && j == yIndexMin) || (i == xIndexMin && j == yIndexMax - 1) ||
                (i == xIndexMax - 1 && j == yIndexMin) || (i == xIndexMax - 1 && j == yIndexMax - 1))
                    continue;

                // Writes are limited to the interior 1..CountX-3 by 1..CountZ-5, so cells near the
                // edge are skipped and no index goes out of range.
                if (i < xNodeCount && j < yNodeCount && i >= 1 && j >= 1)
                    FieldGenerator.Instance.NodePosition[i, j].Priority = priority;
            }
        }
    }

    /// <summary>
    /// Same stamping as the overload above but centred on any point; InitializationOfPuck uses it
    /// for the predicted position of a moving puck.
    /// </summary>
    public void OccupiedSlot(Vector2 puckPosition, int priority)
    {
        int xIndex = FieldGenerator.Instance.GetXIndexByPos(puckPosition);
        int yIndex = FieldGenerator.Instance.GetYIndexByPosition(puckPosition);

        int xIndexMin = xIndex - mOccupiedRadiusInIndex - 1;
        int xIndexMax = xIndex + mOccupiedRadiusInIndex;
        int yIndexMin = yIndex - mOccupiedRadiusInIndex - 1;
        int yIndexMax = yIndex + mOccupiedRadiusInIndex;

        for (int i = xIndexMin; i < xIndexMax; i++)
        {
            for (int j = yIndexMin; j < yIndexMax; j++)
            {
                if ((i == xIndexMin && j == yIndexMin) || (i == xIndexMin && j == yIndexMax - 1) ||
                (i == xIndexMax - 1 && j == yIndexMin) || (i == xIndexMax - 1 && j == yIndexMax - 1))
                    continue;

                if (i < FieldGenerator.Instance.GetCountX() - 2 && j < FieldGenerator.Instance.GetCountZ() - 4 && i >= 1 && j >= 1)
                    FieldGenerator.Instance.NodePosition[i, j].Priority = priority;
            }
        }
    }

    /// <summary>
    /// Метод используется для генерации пушка на поле в заданной позиции
    /// </summary>
    /// <param name="score"></param>
    /// <param name="position"></param>
    public void GeneratePuck(int score, Vector2 position)
    {
        // Places the puck with no initial velocity.
        GeneratePuck(score, position, Vector2.zero);
    }

    public void GeneratePuck(int score, Vector2 position, Vector2 vel)
    {
		// No free-cell search happens here: the puck appears exactly at position, at z = -3 like
		// every generated object, whether or not the cell is occupied.
		PuckGeneric puck = PoolManagerPuck.Instance.GetObjectByHash(CONST_NAME_PUCK) as PuckGeneric;
        puck.SelfTransform.position = new Vector3(position.x, position.y, -3f);
        puck.Score = score;
        puck.Rigidbody.velocity = vel;
        puck.ChangeSprite(true);
        puck.SetInitState();
    }

    /// <summary>
    /// Вариация метода GeneratePuck, позволяющего генерировать произвольного ID пушка
    /// </summary>
    public void GeneratePuck(int score)
    {
            // Ищем свободные ячейки
            SearchingFreePosition();
            // FreePositionOnStart and InitializationOfPuck are not called, so free cells are those
            // marked by the most recent generation pass. The method returns without spawning when
            // neither priority has a cell.
            if (CountOfFreeNodeFirstPriority <= 0 && CountOfFreeNodeSecondPriority <= 0)
            {
                return;
            }
            ChooseRandomFreeNode();

            // The random index runs over the cells that ChooseRandomFreeNode gathered, first- or
            // second-priority.
            int position = Lib.GetRandomCount(this, 0, mFreeNode.Length - 1);

            PuckGeneric puck = PoolManagerPuck.Instance.GetObjectByHash(CONST_NAME_PUCK) as PuckGeneric;

            puck.SetPosition(new Vector3(mFreeNode[position].Position.x, mFreeNode[position].Position.y, -3f));
            puck.Score = score;
            puck.ChangeSprite(true);
            puck.SetInitState();
        

    }

    public void GeneratePuck(int min, int max)
    {
		// The grid reset and re-marking must come before FindProbability, whose placements read
		// the grid.
		FreePositionOnStart(); 
		InitializationOfPuck();
        // Quota for the opening pass, drawn between min and max by Lib.GetRandomCount.
        mCountToGenerateOnMove = Lib.GetRandomCount(this, min, max);
        FindProbability();
    }

    /// <summary>
    /// Первичный метод вызывается контроллером для создания пушка
    /// </summary>
    public void GeneratePuck()
    {
		FreePositionOnStart(); 
		InitializationOfPuck();
        // The board count is read from the pucks-left UI parameter.
        GetCountToGenerate((int)GUIWrapper.Instance.ParameterPucksLeft.ValueAsFloat);
        mCountToGenerateOnMove = PucksToGenerate;

        // In TimeGenerationMode the step counter is set to 1 and then incremented, so it reads 2
        // after every call; in other modes it grows by one per call.
        if (PuckController.Instance.GameMode == GameMode.TimeGenerationMode)
            mCountOfGenerationStep = 1;
        
        mCountOfGenerationStep++;
        FindProbability();
    }

    public void SetSecondGenerating()
    {
        IsFirstGenerating = false;
    }

    /// <summary>
    /// Автомат выбирающий сколько пушков будет генерироваться при каждом обновлении с учетом кколичества текущих пушков на поле
    /// </summary>
    /// <param name="pucksCountOnBoard"></param>
    public void GetCountToGenerate(int pucksCountOnBoard)
    {
        for (int i = 0; i < GenerationData.Length; i++)
        {
            // Example with rows {5, 3}, {10, 2}, {16, 1} and 7 pucks: row 0 fails and sets 3, then
            // row 1 matches and returns 2. With 20 pucks no row matches, and the last row's 1
            // remains.
            if (GenerationData[i].MaxCountOfPucksOnBoard > pucksCountOnBoard)
            {
                PucksToGenerate = GenerationData[i].CountOfPuckToGenerate;
                return;
            }

            PucksToGenerate = GenerationData[i].CountOfPuckToGenerate;
        }
    }

    /// <summary>
    /// Метод приводит в исходное состояние вероятность генерации бонуса.
    /// </summary>
    public void ResetProbabilityOfXBonus()
    {
        // Sets entries 0 to 2 to -0.1, which is below any roll from Random.Range(0, 100), so those
        // kinds stop spawning until their probability is raised. PucksData needs at least three
        // entries.
        for (int i = 0; i <= 2; i++)
            PucksData[i].Probability = -0.1f;
    }

    #endregion

    #region System methods
    /// <summary>
    /// Метод инициализации полей вероятностей.
    /// </summary>
    private void InitializationOfPuck()
    {
        // GetComponentsInChildren without includeInactive returns only active pooled objects, so
        // inactive pool members leave no marks.
        IGenerate[] puck = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<IGenerate>();

		for (int i = 0; i < puck.Length; i++)
		{
            // Each active object blocks its cells with priority 0, and a puck faster than the
            // threshold also marks the cells around position + velocity as priority 2. Stamps are
            // written in enumeration order, so where they overlap a later stamp overwrites an
            // earlier one.
            OccupiedSlot(puck[i], 0);
            if (puck[i].Rigidbody.velocity.magnitude > MagnitudeOfVelosityNeededForAnaliz)
                OccupiedSlot(new Vector2(puck[i].Position.x + puck[i].Rigidbody.velocity.x, puck[i].Position.y + puck[i].Rigidbody.velocity.y), 2);
            puck[i].SetNormalState();
        }
    }

    /// <summary>
    /// Метод нахожднния вероятности для каждого пушка.
    /// </summary>
    private void FindProbability()
    {
        float probability = 0f;
        float rand = 0f;

        for (int i = 0; i < PucksData.Count; i++)
        {
            probability = PucksData[i].Probability;
            // A fresh roll for each entry: a Probability of 30 passes when the roll is below 30.
            rand = Random.Range(0f, 100f);
            if (probability > rand && mCountToGenerateOnMove > 0 && PuckController.Instance.PucksCount < MaxCountOfPucks)
            {
                // Re-marking before each placement makes an object placed earlier in this loop
                // occupy its cells too.
                InitializationOfPuck();
                Generating(PucksData[i].Hash);
                // Only kinds whose Hash contains "P" use up quota; other kinds spawn as extras.
                // The decrement happens after the call whether or not Generating found a free
                // cell.
                if (PucksData[i].Hash.Contains("P"))
                    mCountToGenerateOnMove--;
            }
            // A full board drains one unit of quota per entry checked. With four entries and a
            // quota of 2, one full pass drops it to -2 and ends the retry loop.
            if (PuckController.Instance.PucksCount >= MaxCountOfPucks)
                mCountToGenerateOnMove--;
        }
        // Retries every 0.2 s until the quota reaches zero; after that, two later calls to the
        // no-argument CheckOtherPucks look for a missing pair.
        if (mCountToGenerateOnMove > 0)
            GeneratorPauseController.Instance.InvokeTimer(gameObject, FindProbability, 0.2f);
        else
        {
            GeneratorPauseController.Instance.InvokeTimer(gameObject, CheckOtherPucks, 1.5f); //Генериирует точку спавна при проигрыше когда остается два пушка
            GeneratorPauseController.Instance.InvokeTimer(gameObject, CheckOtherPucks, 4f);
        }
    }

    /// <summary>
    /// Первая генерация выполняется при активации полноэкранной рекламы
    /// </summary>
    private void FirstGenerating()
    {

        LevelGenerator.Instance.StartGame();

        GeneratorPauseController.Instance.CancelInvokeTimer(gameObject);

        // TimeGenerationMode always opens with exactly two pucks and skips the save scheduled
        // below.
        if (PuckController.Instance.GameMode == GameMode.TimeGenerationMode)
        {
            GeneratePuck(2, 2);
            return;
        }

        GeneratePuck(MinStartCountOfPucks, MaxStartCountOfPucks);
        WithoutIgnoringPauseController.Instance.InvokeTimer(this, GUIController.Instance.SaveGame, 1f); //Сохрание игры после генерации 2 пушков
    }
	
    /// <summary>
    /// Метод генерации пушка.
    /// </summary>
    /// <param name="hash"></param>
    private void Generating(string hash)
    {
        // The counts must be fresh because ChooseRandomFreeNode sizes its array from them.
        SearchingFreePosition();

        if (CountOfFreeNodeFirstPriority <= 0 && CountOfFreeNodeSecondPriority <= 0)
        {
            return;
        }

        ChooseRandomFreeNode();

        // Turns IsFirstGenerating off 0.6 s after any placement.
        GeneratorPauseController.Instance.InvokeTimer(gameObject, SetSecondGenerating, 0.6f); // Статистика

        // The node is chosen among first-priority cells when any exist, else among second-priority
        // ones.
        NodeInfo freePosition = mFreeNode[Lib.GetRandomCount(this, 0, mFreeNode.Length - 1)];

        // The hash selects which pooled kind is taken.
        IGenerate puck = PoolManagerPuck.Instance.GetObjectByHash(hash) as IGenerate;
        puck.SetPosition(new Vector3(freePosition.Position.x, freePosition.Position.y, -3f));
        puck.SetInitState();

        // A newly placed PuckGeneric may have its score replaced by the lowest score on the board;
        // other kinds are left alone.
        CheckOtherPucks(puck);
    }

    /// <summary>
    /// Проверка всех пушков на генерацию их близнецов
    /// </summary>
    /// <param name="other"></param>
    private void CheckOtherPucks(IGenerate other)
    {
        // Ensures a matching pair exists: the scores of the other active PuckGeneric objects are
        // sorted, and if no two are equal the new puck takes the lowest. For example, others of 4,
        // 2, 8 sort to 2, 4, 8 with no pair, so it becomes 2; others of 2, 4, 4 return early and
        // it keeps its score.
        if (!(other is PuckGeneric))
            return;


        IGenerate[] allPuck = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<IGenerate>();
        // Counts every active IGenerate, bonuses included, so a lone new puck returns here.
        if (allPuck.Length <= 1)
            return;

        int count = 0;

        for (int i = 0; i < allPuck.Length; i++)
        {
            if (allPuck[i] != other && allPuck[i] is PuckGeneric)
                count++;
        }

        int[] array = new int[count];
        int j = 0;

        for (int i = 0; i < allPuck.Length; i++)
        {
            if (allPuck[i] != other && allPuck[i] is PuckGeneric)
            {
                PuckGeneric puck = allPuck[i] as PuckGeneric;
                array[j] = puck.Score;
                j++;
            }
        }

        // During the opening generation with no pending spawns, scores are left untouched.
        if (IsFirstGenerating && Spawns.Count <= 0)
        {
            return;
        }

        if (array.Length == 0)
            return;

        int temp;

        // Exchange sort into ascending order.
        for (int i = 0; i < array.Length; i++)
        {
            for (int j1 = i + 1; j1 < array.Length; j1++)
            {
                if (array[i] > array[j1])
                {
                    temp = array[i];
                    array[i] = array[j1];
                    array[j1] = temp;
                }
            }
        }

        // counter is not reset when the value changes, so it reaches 2 at the first equal adjacent
        // pair, meaning two pucks already share a score.
        int counter = 1;
        temp = array[0];

        for (int i = 1; i < array.Length; i++)
        {
            if (temp == array[i])
                counter++;
            else
                temp = array[i];
            if (counter >= 2)
            {
                return;
            }
        }

        PuckGeneric puckGeneric = (other as PuckGeneric);
        // The lowest score, so this puck and the smallest existing one form a pair.
        puckGeneric.Score = array.Min();
        puckGeneric.ChangeSprite(true);
    }

    /// <summary>
    /// Проверка всех пушков на генерацию их именни
    /// </summary>
    private void CheckOtherPucks() // локально вынесенный метод CheckOtherPucks(IGenerate other)
    {
        // Unlike the overload above, this counts every PuckGeneric, the newest included. When no
        // two scores match and none moves faster than 20, it spawns the last PucksData kind, and
        // the Generating call for it lowers that puck to the minimum score.
        IGenerate[] allPuck = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<IGenerate>();
        if (allPuck.Length <= 1 && allPuck.Length >= MaxCountOfPucks)
            return;

        int count = 0;

        for (int i = 0; i < allPuck.Length; i++)
        {
            if (allPuck[i] is PuckGeneric)
                count++;
        }

        int[] array = new int[count];
        int j = 0;

        for (int i = 0; i < allPuck.Length; i++)
        {
            if (allPuck[i] is PuckGeneric)
            {
                PuckGeneric puck = allPuck[i] as PuckGeneric;
                array[j] = puck.Score;
                j++;
            }
        }

        if (array.Length == 0)
            return;

        int temp;

        for (int i = 0; i < array.Length; i++)
        {
            for (int j1 = i + 1; j1 < array.Length; j1++)
            {
                if (array[i] > array[j1])
                {
                    temp = array[i];
                    array[i] = array[j1];
                    array[j1] = temp;
                }
            }
        }

        int counter = 1;
        temp = array[0];

        for (int i = 1; i < array.Length; i++)
        {
            if (temp == array[i])
                counter++;
            else
                temp = array[i];
            if (counter >= 2)
            {
                return;
            }
        }

        // Does nothing while any puck has a PuckVelocity above 20; the calls scheduled by Init and
        // FindProbability give later chances.
        for (int i = 0; i < allPuck.Length; i++)
		{
            if (allPuck[i] is PuckGeneric)
            {
                PuckGeneric puck2 = allPuck[i] as PuckGeneric;
                if (puck2.PuckVelocity > 20f)
                {
                    return;
                }

            }
		}

		// The last PucksData entry is the kind used to fill a pair.
		Generating(PucksData[PucksData.Count - 1].Hash);
    }

    /// <summary>
    /// Ищет все ячейки с необходимым приоритетом внутри игрового поля.
    /// </summary>
    private void ChooseRandomFreeNode()
    {
        // Collects rather than picks; callers choose the index. The bounds match
        // SearchingFreePosition and the array is sized from its counts, so the grid must not
        // change between the two calls or index could run past the array's end.
        int xNodeCount = FieldGenerator.Instance.GetCountX() - 2;
        int yNodeCount = FieldGenerator.Instance.GetCountZ() - 4;

        int priority;
        int count;
        // First-priority cells win whenever any exist; priority-2 cells near predicted paths are
        // used only when none are left.
        if (CountOfFreeNodeFirstPriority > 0)
        {
            count = CountOfFreeNodeFirstPriority;
            priority = 1;
        }
        else
        {
            count = CountOfFreeNodeSecondPriority;
            priority = 2;
        }

        mFreeNode = new NodeInfo[count];
        int index = 0;

        for (int i = 1; i < xNodeCount; i++)
        {
            for (int j = 1; j < yNodeCount; j++)
            {
                if (FieldGenerator.Instance.NodePosition[i, j].Priority == priority)
                {
                    mFreeNode[index] = FieldGenerator.Instance.NodePosition[i, j];
                    index++;
                }
            }
        }
    }
    #endregion

    #region Singleton
    private void Awake()
    {
        // The first instance survives scene loads, and any later copy destroys its GameObject.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != instance)
                Destroy(this.gameObject);
        }
    }

    private static GamePlayObjectsGenerator instance;

    public static GamePlayObjectsGenerator Instance
    {

        get
        {
            if (instance == null)
            {
                // Found lazily when accessed before Awake has run.
                instance = FindObjectOfType<GamePlayObjectsGenerator>();
            }
            return instance;
        }
    }
    #endregion

}

/// <summary>
/// A countdown that runs Method once when CurrentTime reaches zero or less, then removes itself
/// from the generator's Spawns. Starting at 3 s with 0.02 s frames, it fires on about the 150th
/// unpaused frame.
/// </summary>
public class SpawnInvoke
{
	public float CurrentTime;
	public System.Action Method;
    private bool spawned;

	public SpawnInvoke(float time, System.Action method)
	{
		CurrentTime = time;
		Method = method;
	}

	public void Update(float deltaTime)
	{
		CurrentTime -= deltaTime;
		if (CurrentTime <= 0)
		{
			Method();
			// Removal comes after Method runs, so CheckCanMoving, when called this way, still sees
			// this entry in Spawns.
			GamePlayObjectsGenerator.Instance.Spawns.Remove(this);
		}
	}

}
