/// <summary>
/// One grid cell: str value, row, column and minion ID, where -1 means no minion.
/// </summary>
public class GridElementData
{
    public float str;

    public int row;
    
    public int col;
    
    public int minionID = -1;
}
