/*
 * Splits CSV text into a grid indexed as [column, row].
 */
using System.Collections.Generic;
using System.Text;

// CSV 解析: 返回 grid[列, 行], 字段可用双引号包住(内含逗号、换行, "" 为引号)
public static class CSVParse
{
    public static string[,] SplitCsvGrid(string csvText)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        int width = 0;
        // The loop runs one past the end with a virtual newline, so the last row is kept even
        // without a trailing newline.
        for (int i = 0; i <= csvText.Length; i++)
        {
            char c = i < csvText.Length ? csvText[i] : '\n';
            if (quoted)
            {
                if (c != '"')
                {
                    field.Append(c);
                }
                else if (i + 1 < csvText.Length && csvText[i + 1] == '"')
                {
                    field.Append(c);
                    i++;
                }
                else
                {
                    quoted = false;
                }
            }
            else if (c == '"')
            {
                // A quote opens quoting anywhere in an unquoted field, not only at its start.
                quoted = true;
            }
            else if (c == ',' || c == '\n')
            {
                row.Add(field.ToString());
                field.Length = 0;
                if (c == '\n')
                {
                    // Blank lines, which hold one empty field, are skipped.
                    if (row.Count > 1 || row[0].Length > 0)
                    {
                        rows.Add(row);
                        width = System.Math.Max(width, row.Count);
                    }
                    row = new List<string>();
                }
            }
            else if (c != '\r')
            {
                field.Append(c);
            }
        }
        // The width is that of the widest row, and shorter rows leave null cells; for example,
        // "a,b\nc" gives a null grid[1,1].
        string[,] grid = new string[width, rows.Count];
        for (int y = 0; y < rows.Count; y++)
        {
            for (int x = 0; x < rows[y].Count; x++)
            {
                grid[x, y] = rows[y][x];
            }
        }
        return grid;
    }
}
