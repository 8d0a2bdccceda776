/*
 * Holds one in-memory set of game data tables behind static properties, so any code can reach a
 * table as DataManager.XDB without holding a reference. The tables live on a single
 * ScriptableObject instance that Init creates, and each static property forwards to a field on
 * that instance. Init must run first: before it, m_instance is null and every getter or setter
 * throws NullReferenceException. Init then sets up user data and calls Load on each table in a
 * fixed order.
 */
using UnityEngine;

public class DataManager : ScriptableObject
{
    /// <summary>
    /// Stays null until Init runs and is never cleared in this class, so the instance and its
    /// tables last for the rest of the run.
    /// </summary>
    private static DataManager m_instance = null;

    #region MonsterDB
    /// <summary>
    /// Like every table field below, this is built by its initializer when CreateInstance makes the
    /// instance, so each getter returns an object even before that table's Load has run.
    /// </summary>
    private MonsterDB m_monsterDB = new MonsterDB();
    public static MonsterDB MonsterDB
    {
        get { return m_instance.m_monsterDB; }
        // Setters replace the table on the shared instance. Init loads only the objects held when
        // it runs, so a table assigned afterward is not loaded by it.
        set { m_instance.m_monsterDB = value; }
    }
    #endregion
    #region SkillDB
    private SkillDB m_skillDB = new SkillDB();
    public static SkillDB SkillDB
    {
        get { return m_instance.m_skillDB; }
        set { m_instance.m_skillDB = value; }
    }
    #endregion
    #region DefenseSpawnDB
    private DefenseSpawnDB m_defenseSpawnDB = new DefenseSpawnDB();
    public static DefenseSpawnDB DefenseSpawnDB
    {
        get { return m_instance.m_defenseSpawnDB; }
        set { m_instance.m_defenseSpawnDB = value; }
    }
    #endregion
    #region CarriageSpawnDB
    private CarriageSpawnDB m_carriageSpawnDB = new CarriageSpawnDB();
    public static CarriageSpawnDB CarriageSpawnDB
    {
        get { return m_instance.m_carriageSpawnDB; }
        set { m_instance.m_carriageSpawnDB = value; }
    }
    #endregion
    #region RaidSpawnDB
    private RaidSpawnDB m_raidSpawnDB = new RaidSpawnDB();
    public static RaidSpawnDB RaidSpawnDB
    {
        get { return m_instance.m_raidSpawnDB; }
        set { m_instance.m_raidSpawnDB = value; }
    }
    #endregion
    #region RandomDungeonSpawnDB
    private RandomDungeonSpawnDB m_randomDungeonSpawnDB = new RandomDungeonSpawnDB();
    public static RandomDungeonSpawnDB RandomDungeonSpawnDB
    {
        get { return m_instance.m_randomDungeonSpawnDB; }
        set { m_instance.m_randomDungeonSpawnDB = value; }
    }
    #endregion
    #region ExpDB
    private ExpDB m_expDB = new ExpDB();
    public static ExpDB ExpDB
    {
        get { return m_instance.m_expDB; }
        set { m_instance.m_expDB = value; }
    }
    #endregion
    #region StatusDB
    private StatusDB m_statusDB= new StatusDB();
    public static StatusDB StatusDB
    {
        get { return m_instance.m_statusDB; }
        set { m_instance.m_statusDB = value; }
    }
    #endregion
    #region ItemDB
    private ItemDB m_itemDB = new ItemDB();
    public static ItemDB ItemDB
    {
        get { return m_instance.m_itemDB; }
        set { m_instance.m_itemDB = value; }
    }
    #endregion
    #region NameTitleDB
    private NameTitleDB m_nameTitleDB = new NameTitleDB();
    public static NameTitleDB NameTitleDB
    {
        get { return m_instance.m_nameTitleDB; }
        set { m_instance.m_nameTitleDB = value; }
    }
    #endregion
    #region ComposeDB
    private ComposeDB m_composeDB= new ComposeDB();
    public static ComposeDB ComposeDB
    {
        get { return m_instance.m_composeDB; }
        set { m_instance.m_composeDB = value; }
    }
    #endregion
    #region DungeonChestDB
    private DungeonChestDB m_dungeonChestDB = new DungeonChestDB();
    public static DungeonChestDB DungeonChestDB
    {
        get { return m_instance.m_dungeonChestDB; }
        set { m_instance.m_dungeonChestDB = value; }
    }
    #endregion
    #region MapDB
    private MapDB m_mapDB = new MapDB();
    public static MapDB MapDB
    {
        get { return m_instance.m_mapDB; }
        set { m_instance.m_mapDB = value; }
    }
    #endregion
    #region UserLevelDB
    private UserLevelDB m_userLevelDB = new UserLevelDB();
    public static UserLevelDB UserLevelDB
    {
        get { return m_instance.m_userLevelDB; }
        set { m_instance.m_userLevelDB = value; }
    }
    #endregion
    #region NpcDB
    private NpcDB m_npcDB = new NpcDB();

    public static NpcDB NpcDB
    {
        get { return m_instance.m_npcDB; }
        set { m_instance.m_npcDB = value; }
    }
    #endregion
    #region ShopDB
    private ShopDB m_shopDB = new ShopDB();
    public static ShopDB ShopDB
    {
        get { return m_instance.m_shopDB; }
        set { m_instance.m_shopDB = value; }
    }
    #endregion
    #region FishingDB
    private FishingDB m_fishingDB = new FishingDB();
    public static FishingDB FishingDB
    {
        get { return m_instance.m_fishingDB; }
        set { m_instance.m_fishingDB = value; }
    }
    #endregion
    #region GetItemDB
    private GetItemDB m_getItemDB = new GetItemDB();
    public static GetItemDB GetItemDB
    {
        get { return m_instance.m_getItemDB; }
        set { m_instance.m_getItemDB = value; }
    }
    #endregion
    #region QuestDB
    private QuestDB m_questDB = new QuestDB();
    public static QuestDB QuestDB
    {
        get { return m_instance.m_questDB; }
        set { m_instance.m_questDB = value; }
    }
    #endregion

    #region GachaDB
    private GachaDB m_gachaDB = new GachaDB();
    public static GachaDB GachaDB
    {
        get { return m_instance.m_gachaDB; }
        set { m_instance.m_gachaDB = value; }
    }
    #endregion

    #region AchievementDB
    private AchievementDB m_achievementDB = new AchievementDB();
    public static AchievementDB AchievementDB
    {
        get { return m_instance.m_achievementDB; }
        set { m_instance.m_achievementDB = value; }
    }
    #endregion

    /// <summary>
    /// Creates the instance and loads the tables once; any later call stops at the null check.
    /// </summary>
    public static void Init()
    {
        if (m_instance != null)
        {
            return;
        }

        // The as cast yields null if the created object is not a DataManager, and the first getter
        // below would then throw. m_instance is set before any Load because the static getters
        // below need it; as a result, if a Load throws, a later Init returns early and the tables
        // after that one stay unloaded.
        m_instance = ScriptableObject.CreateInstance("DataManager") as DataManager; ;

        UserData.Init();

        // Each Load is called once per run, through the static getters, in this fixed order.
        MonsterDB.Load();
        SkillDB.Load();
        DefenseSpawnDB.Load();
        CarriageSpawnDB.Load();
        RaidSpawnDB.Load();
        RandomDungeonSpawnDB.Load();
        ExpDB.Load();
        StatusDB.Load();
        ItemDB.Load();
        NameTitleDB.Load();
        ComposeDB.Load();
        DungeonChestDB.Load();
        MapDB.Load();
        UserLevelDB.Load();
        NpcDB.Load();
        ShopDB.Load();
        FishingDB.Load();
        GetItemDB.Load();
        QuestDB.Load();
        GachaDB.Load();
        AchievementDB.Load();
    }
}
