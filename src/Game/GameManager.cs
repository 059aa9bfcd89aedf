using System;
using System.Collections.Generic;
using Games.LogicObj;

/// <summary>
/// The game's managers and the player's data, as the server sends them.
/// </summary>
public class GameManager
{
    public static GameManager gameManager = new GameManager();

    public ServerCfg ServerCfg = new ServerCfg();
    public MissionManager MissionManager = new MissionManager();
    public ABManager ABManager = new ABManager();
    public SoundManager SoundManager = new SoundManager();
    public PlayerData PlayerDataPool = new PlayerData();
    public LoginData LoginInfo = new LoginData();
}

public class ServerCfg
{
    public DateTime ServerOpenDate;
    public DateTime NewIapGiftEndTime;
}

public class MissionManager
{
    public MissionData Missions = new MissionData();
}

/// <summary>
/// Counters and flags kept by the server per mission data id; 0 when unset.
/// </summary>
public class MissionData
{
    private readonly Dictionary<int, int> m_data = new Dictionary<int, int>();

    public int GetMissionDataById(EMissionDataId id)
    {
        int value;
        return m_data.TryGetValue((int)id, out value) ? value : 0;
    }

    public void SetMissionDataById(EMissionDataId id, int value)
    {
        m_data[(int)id] = value;
    }
}

public class TexutrueLoadTask
{
    public string m_path;
    public UITexture m_texture;

    public TexutrueLoadTask(string path, UITexture texture)
    {
        m_path = path;
        m_texture = texture;
    }
}

public class ABManager
{
    /// <summary>
    /// Loads at once: the asset stands in as a blank texture named by its path.
    /// </summary>
    public void AddLoadTask(TexutrueLoadTask task)
    {
        task.m_texture.mainTexture = new UnityEngine.Texture { name = task.m_path };
    }
}

public class SoundManager
{
    /// <summary>The last effect played; the sound itself is the engine's.</summary>
    public int LastSoundEffect;

    public void PlaySoundEffect(int id)
    {
        LastSoundEffect = id;
    }
}

public class PlayerData
{
    public Money Money = new Money();
    public MainPlayerBaseAttr MainPlayerBaseAttr = new MainPlayerBaseAttr();
    public int VipLvl;
    public int NewFirstTabID;
    /// <summary>DateTime ticks of the first purchase.</summary>
    public long FirstRechargeTime;
    public AttrData AttrData = new AttrData();
    public CollectSuitData CollectSuitData = new CollectSuitData();
}

public class Money
{
    public int m_YuanBao;

    public int GetMoney_YuanBao()
    {
        return m_YuanBao;
    }
}

public class MainPlayerBaseAttr
{
    public int Level;
    public string RoleName;
}

public class AttrData
{
    public int MenPai;
}

public class CollectSuitData
{
    public List<SMDWuShuangSuit> Suits = new List<SMDWuShuangSuit>();
    public List<int> UnlockItemIds = new List<int>();
}

/// <summary>
/// The bonus tier claimed for one outfit set; SuitID is negative while none is claimed.
/// </summary>
public class SMDWuShuangSuit
{
    public int BaseID;
    public int SuitID;
}

public class LoginData
{
    public AccData AccData = new AccData();
}

public class AccData
{
    public int m_nServerId;
    public string m_strServerName;
}

public class ObjManager
{
    public static readonly ObjManager Instance = new ObjManager();

    public Obj_MainPlayer MainPlayer = new Obj_MainPlayer();
}

namespace Games.LogicObj
{
    public class Obj_MainPlayer
    {
        public ulong GUID;
    }
}
