using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Loads the metadata sheets into BaseVO. Each sheet is a tab-separated text asset: a header row of
/// row property names with the id column first, then one row per id; list cells are
/// comma-separated and an empty cell keeps the default.
/// </summary>
public class MetadataManager
{
    public MetadataManager()
    {
        LoadSheet<EntityVO>(Constants.SHEET_ENTITIES);
        LoadSheet<CostVO>(Constants.SHEET_COSTS);
        LoadSheet<ResearchVO>(Constants.SHEET_RESEARCH);
        LoadSheet<VfxVO>(Constants.SHEET_VFX);
    }

    private void LoadSheet<T>(string sheetName) where T : BaseVO, new()
    {
        TextAsset sheet = Resources.Load<TextAsset>("Metadata/" + sheetName);
        if (sheet == null)
        {
            Debug.LogWarningFormat("MetadataManager: Couldn't find sheet: {0}", sheetName);
            return;
        }

        string[] lines = sheet.text.Replace("\r", "").Split('\n');
        // The id column (Constants.METADATA_UID) sets BaseVO.Id, hence the case-blind lookup.
        string[] header = lines[0].Split('\t');
        PropertyInfo[] columns = new PropertyInfo[header.Length];
        for (int i = 0; i < header.Length; i++)
        {
            columns[i] = typeof(T).GetProperty(header[i].Trim(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }

            string[] cells = lines[i].Split('\t');
            T row = new T();
            for (int c = 0; c < cells.Length && c < columns.Length; c++)
            {
                string cell = cells[c].Trim();
                if (columns[c] != null && cell.Length > 0)
                {
                    columns[c].SetValue(row, ParseCell(cell, columns[c].PropertyType));
                }
            }
            BaseVO.AddVO(row);
        }
    }

    private static object ParseCell(string cell, Type type)
    {
        if (type == typeof(int))
        {
            return int.Parse(cell, CultureInfo.InvariantCulture);
        }
        if (type == typeof(float))
        {
            return float.Parse(cell, CultureInfo.InvariantCulture);
        }
        if (type == typeof(bool))
        {
            return cell == "1" || string.Equals(cell, "true", StringComparison.OrdinalIgnoreCase);
        }
        if (type == typeof(List<string>))
        {
            List<string> list = new List<string>();
            foreach (string item in cell.Split(','))
            {
                list.Add(item.Trim());
            }
            return list;
        }
        return cell;
    }
}
