/*
 * Loads the role configs and the role-level configs into two tables keyed by id, then looks up a
 * role's config, its stats for a level, and its model prefab. Initialize must run before any
 * lookup, since the tables start empty and a missing id throws KeyNotFoundException. The four rate
 * getters read the level stats of the current role at its saved item level.
 */
using System.Collections.Generic;
using UnityEngine;

// The roles (items 100-104; callers may pass 0-4): their configs "roleAttrs" and "roleLevelAttrs",
// their models, and the current role's level bonuses for the run.
public class RoleManager
{
    private static RoleManager _instance;
    public static RoleManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RoleManager();
            }
            return _instance;
        }
    }

    private Dictionary<int, RoleAttr> roleAttrs = new Dictionary<int, RoleAttr>();
    private Dictionary<int, RoleLevelAttr> levelAttrs = new Dictionary<int, RoleLevelAttr>();

    public void Initialize()
    {
        List<RoleAttr> roles = new List<RoleAttr>();
        List<RoleLevelAttr> levels = new List<RoleLevelAttr>();
        FileUtil.loadConfig<List<RoleAttr>>("roleAttrs", ref roles);
        FileUtil.loadConfig<List<RoleLevelAttr>>("roleLevelAttrs", ref levels);
        roleAttrs.Clear();
        levelAttrs.Clear();
        foreach (RoleAttr role in roles)
        {
            // Any levelInfoIds read from the config are dropped here, before Init runs.
            role.levelInfoIds = new List<int>();
            role.Init();
            // If two entries share an id, the later one replaces the earlier, here and in the
            // level table.
            roleAttrs[role.roleId] = role;
        }
        foreach (RoleLevelAttr level in levels)
        {
            level.Init();
            levelAttrs[level.id] = level;
        }
    }

    private static int RoleId(int roleId)
    {
        // Any id under 100 is shifted up, so 3 becomes 103, while 102 stays 102.
        return roleId < (int)ItemID.nimakeniba ? roleId + (int)ItemID.nimakeniba : roleId;
    }

    public RoleAttr getRoleAttr(int roleId)
    {
        return roleAttrs[RoleId(roleId)];
    }

    // level 1 is the first entry of the role's levelInfoIds
    public RoleLevelAttr getRoleLevelAttr(int roleId, int level)
    {
        List<int> ids = getRoleAttr(roleId).levelInfoIds;
        // The level is clamped into the list, so level 0 uses the first entry. With five ids,
        // level 7 uses index 4, the last entry.
        return levelAttrs[ids[Mathf.Clamp(level, 1, ids.Count) - 1]];
    }

    public GameObject getRoleModel(int roleId)
    {
        return Object.Instantiate(Resources.Load(getRoleAttr(roleId).prefabName)) as GameObject;
    }

    // boards are numbered from 1
    public GameObject GetSkateBoardModel(int boardId)
    {
        return Object.Instantiate(Resources.Load("SkateBoard/SkateBoard_" + boardId)) as GameObject;
    }

    private RoleLevelAttr CurrentLevelAttr()
    {
        int roleId = RoleId(GameDataManager.getCurrentRoleId());
        // The id is mapped before the item lookup, because a small id such as 2 would read the
        // coin item's level instead of a role's.
        return getRoleLevelAttr(roleId, ItemManager.instance.GetItem(roleId).Level);
    }

    public float PlayerSingleRoundCoinAdd()
    {
        return CurrentLevelAttr().addCoinRate;
    }

    public float PlayerScoreAdd()
    {
        return CurrentLevelAttr().addScoreRate;
    }

    public float PlayerUserPropTimeAdd()
    {
        return CurrentLevelAttr().addPropRate;
    }

    public float PlayerItemDropAdd()
    {
        return CurrentLevelAttr().propDropAddRate;
    }
}
