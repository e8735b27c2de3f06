using System.Collections.Generic;

/// <summary>
/// A CSV table: the column names stand on line nameRow and the data rows start on line dataRow
/// (lines counted from 1); columns are read from column startColumn (counted from 1). Blank lines
/// are no rows.
/// </summary>
public class ReadCsvTools
{
    private Dictionary<string, int> m_Columns = new Dictionary<string, int>();
    private List<string[]> m_Rows = new List<string[]>();

    public ReadCsvTools(string csvText, int nameRow, int dataRow, int startColumn)
    {
        string[] lines = (csvText ?? string.Empty).Replace("\r", string.Empty).Split('\n');
        if (nameRow - 1 < lines.Length)
        {
            string[] names = lines[nameRow - 1].Split(',');
            for (int i = startColumn - 1; i < names.Length; i++)
            {
                m_Columns[names[i].Trim()] = i;
            }
        }
        for (int i = dataRow - 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length > 0)
            {
                m_Rows.Add(lines[i].Split(','));
            }
        }
    }

    public int GetRowsCount()
    {
        return m_Rows.Count;
    }

    /// <summary>
    /// The cell of a data row (counted from 0) in the named column; empty when either is missing.
    /// </summary>
    public string GetDataByRowAndName(int row, string name)
    {
        int column;
        if (row < 0 || row >= m_Rows.Count || !m_Columns.TryGetValue(name, out column) || column >= m_Rows[row].Length)
        {
            return string.Empty;
        }
        return m_Rows[row][column].Trim();
    }
}
