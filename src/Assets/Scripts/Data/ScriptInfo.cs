/*
 * Loads tab-separated text tables from Resources/Script into lists of boxed structs, one list for
 * each struct type whose name matches a file name. Lookups scan those lists in file order.
 * LoadTable reads the header row of field names and fills each record by reflection, with Parse
 * converting each cell to its field's type and recursing into arrays and nested structs. Tables
 * load in Awake, or on the first lookup if none are loaded yet. All the single-record getters go
 * through Find; those that return int turn a hit into 1 and a miss into 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

// on "NetLogin": loads every script table Resources/Script/<G_struct>.txt; static lookups by id
public class ScriptInfo : MonoBehaviour
{
    /// <summary>
    /// Null until the first LoadAll. Rows keep their file order, which decides which record Find
    /// returns first.
    /// </summary>
    static Dictionary<Type, List<object>> m_Tables;

    void Awake()
    {
        // Each Awake reloads every table, replacing whatever was loaded before.
        LoadAll();
    }

    public static void LoadAll()
    {
        m_Tables = new Dictionary<Type, List<object>>();
        foreach (TextAsset table in Resources.LoadAll<TextAsset>("Script"))
        {
            // Looks the name up in this assembly: a table file named G_Army.txt fills the
            // global-namespace struct G_Army.
            Type type = typeof(ScriptInfo).Assembly.GetType(table.name);
            if (type == null)
                Debug.LogError("no struct for table " + table.name);
            else
                m_Tables[type] = LoadTable(type, table.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None));
        }
    }

    // first line: field names; each further line a record, tab-separated
    static List<object> LoadTable(Type type, string[] lines)
    {
        List<object> rows = new List<object>();
        string[] names = lines.Length > 0 ? lines[0].Split('\t') : new string[0];
        for (int i = 1; i < lines.Length; i++)
        {
            // Without this check, blank or whitespace-only lines would add all-default records.
            if (lines[i].Trim().Length == 0)
                continue;
            string[] cells = lines[i].Split('\t');
            object row = Activator.CreateInstance(type);
            // Extra cells past the header are ignored, and missing cells leave their field at its
            // default; header names that match no public field are skipped.
            for (int c = 0; c < names.Length && c < cells.Length; c++)
            {
                FieldInfo field = type.GetField(names[c].Trim());
                if (field != null)
                    field.SetValue(row, Parse(field.FieldType, cells[c], field.GetCustomAttribute<MarshalAsAttribute>()));
            }
            rows.Add(row);
        }
        return rows;
    }

    // byte[]: UTF-8 text padded to its fixed size; arrays: comma-separated; struct elements: fields joined by ':'
    static object Parse(Type type, string cell, MarshalAsAttribute marshal)
    {
        // The MarshalAs SizeConst is a minimum length; without the attribute it is 0.
        int size = marshal != null ? marshal.SizeConst : 0;
        if (type == typeof(byte[]))
        {
            byte[] text = Encoding.UTF8.GetBytes(cell);
            // Always leaves at least one zero byte after the text. "abc" with SizeConst 32 gives 3
            // text bytes and 29 zeros, while text of 32 or more bytes makes the array longer than
            // SizeConst.
            byte[] buf = new byte[Math.Max(size, text.Length + 1)];
            text.CopyTo(buf, 0);
            return buf;
        }
        if (type.IsArray)
        {
            Type element = type.GetElementType();
            // An empty cell means no items, not one empty item. The array is padded with default
            // elements up to SizeConst, so G_ItemBuff.Attr read from "1:0.5" gets one parsed entry
            // and three default ones. Elements are parsed without a MarshalAs size.
            string[] items = cell.Length == 0 ? new string[0] : cell.Split(',');
            Array array = Array.CreateInstance(element, Math.Max(size, items.Length));
            for (int i = 0; i < array.Length; i++)
                array.SetValue(i < items.Length ? Parse(element, items[i], null) : Activator.CreateInstance(element), i);
            return array;
        }
        if (type == typeof(string))
            return cell;
        if (type.IsPrimitive)
            return Convert.ChangeType(cell.Trim().Length == 0 ? "0" : cell.Trim(), type, CultureInfo.InvariantCulture);
        object value = Activator.CreateInstance(type);
        FieldInfo[] fields = type.GetFields();
        // Any other type is treated as a struct whose fields come from ':'-separated parts, in
        // GetFields order; surplus parts are ignored.
        string[] parts = cell.Split(':');
        for (int i = 0; i < fields.Length && i < parts.Length; i++)
            fields[i].SetValue(value, Parse(fields[i].FieldType, parts[i], fields[i].GetCustomAttribute<MarshalAsAttribute>()));
        return value;
    }

    static List<object> Rows<T>()
    {
        // Lets lookups work before any Awake has run.
        if (m_Tables == null)
            LoadAll();
        List<object> rows;
        // A type with no table gives an empty list, so every lookup on it misses.
        return m_Tables.TryGetValue(typeof(T), out rows) ? rows : new List<object>();
    }

    // the first record that matches; a miss leaves row untouched
    internal static bool Find<T>(Predicate<T> match, ref T row) where T : struct
    {
        foreach (object o in Rows<T>())
        {
            if (match((T)o))
            {
                row = (T)o;
                return true;
            }
        }
        return false;
    }

    // by the struct's first field
    internal static bool Find<T>(int id, ref T row) where T : struct
    {
        // The key is whichever field GetFields lists first, converted to long, so int and uint
        // keys both compare with id.
        FieldInfo key = typeof(T).GetFields()[0];
        return Find<T>(r => Convert.ToInt64(key.GetValue(r)) == id, ref row);
    }

    /// <summary>
    /// Unlike most getters here, this one and GetItemBase return bool.
    /// </summary>
    public static bool GetArmyBase(int id, ref G_Army row)
    {
        return Find(id, ref row);
    }

    public static int GetBuildingData(int id, ref G_Building row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetFightingScene(int iWorld, int iScene, int iDifficulty, ref G_FightingScene row)
    {
        return Find<G_FightingScene>(r => r.iWorldID == iWorld && r.iSceneID == iScene && r.iDifficulty == iDifficulty, ref row) ? 1 : 0;
    }

    public static bool GetItemBase(int id, ref G_ItemBase row)
    {
        return Find(id, ref row);
    }

    public static int GetRankStatus(int id, ref G_RankStatus row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetSkillMain(int id, ref G_SkillMain row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetTaskInfo(int id, ref G_TaskRelation row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetValueRange(int id, ref G_ValueRange row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetBuildingTypeData(int id, ref G_BuildingType row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetSubTaskInfo(int id, ref G_TaskSubTask row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetItemBuff(int id, ref G_ItemBuff row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetWorshipType(int id, ref G_WorshipType row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetMasterExperience(int id, ref G_MasterExperience row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetClassStatus(int id, ref G_ClassStatus row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int G_GetTowerArea(int id, ref G_TowerArea row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int G_GetTowerCheckPoint(int id, ref G_TowerCheckPoint row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int G_GetAttributesReward(int id, ref G_AttributesReward row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetGoodsGroup(int id, ref G_GoodsGroup row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetWorldScene(int id, ref G_WorldScene row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetMonsterBaseInfoData(int id, ref G_MonsterBaseInfo row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetPetAddition(int id, ref G_PetAddition row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetActiveEventType(int id, ref G_ActiveEventType row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetActiveEventData(int id, ref G_ActiveEventData row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetActiveEventReward(int id, ref G_ActiveEventReward row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int GetTalentStatus(int id, List<G_TalentStatus> outList)
    {
        int count = 0;
        G_TalentStatus row = new G_TalentStatus();
        // Collects levels 1, 2, 3 and onward for the ID until one is missing, so levels 1, 2 and 4
        // give a count of 2. outList is appended to, not cleared.
        for (int level = 1; Find<G_TalentStatus>(r => r.iID == id && r.iLevel == level, ref row); level++, count++)
            outList.Add(row);
        return count;
    }

    public static int G_GetMasterTitle(int id, ref G_MasterTitle row)
    {
        return Find(id, ref row) ? 1 : 0;
    }

    public static int G_GetMasterTitleList(ref IntPtr buffer, int bufferBytes)
    {
        List<object> rows = Rows<G_MasterTitle>();
        int count = 0;
        // Writes each title iID as a 4-byte int at offsets 0, 4, 8 and onward. It stops at the
        // table's end or when the next int would not fit: bufferBytes 10 takes 2 IDs.
        for (; count < rows.Count && (count + 1) * 4 <= bufferBytes; count++)
            Marshal.WriteInt32(buffer, count * 4, ((G_MasterTitle)rows[count]).iID);
        return count;
    }
}
