using System;
using System.Collections.Generic;

/// <summary>
/// Base of the metadata rows. The rows of every sheet are kept here per row type and id, filled by
/// MetadataManager.
/// </summary>
public class BaseVO
{
    private static Dictionary<Type, Dictionary<string, BaseVO>> rowsByType = new Dictionary<Type, Dictionary<string, BaseVO>>();

    public string Id { get; protected set; }

    /// <summary>
    /// The row of type T with that id, or null when there is none.
    /// </summary>
    public static T GetVO<T>(string id) where T : BaseVO
    {
        Dictionary<string, BaseVO> rows;
        BaseVO row;
        if (id != null && rowsByType.TryGetValue(typeof(T), out rows) && rows.TryGetValue(id, out row))
        {
            return (T)row;
        }
        return null;
    }

    /// <summary>
    /// Registers a row under its type and id; a later row with the same id replaces it.
    /// </summary>
    public static void AddVO(BaseVO row)
    {
        Dictionary<string, BaseVO> rows;
        if (!rowsByType.TryGetValue(row.GetType(), out rows))
        {
            rows = new Dictionary<string, BaseVO>();
            rowsByType.Add(row.GetType(), rows);
        }
        rows[row.Id] = row;
    }
}
