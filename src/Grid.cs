/*
 * Lays out a rectangular grid of cells centred on the transform, maps cell indices to world
 * positions, and draws the cells as translucent cubes while selected in the editor.
 */
using UnityEngine;

public class Grid : MonoBehaviour
{
    public Vector2 GridSize = new Vector2(1f, 1f);

    public int CellsHorizontal = 1;
    public int CellsVertical = 1;

    void OnDrawGizmosSelected()
	{
        // Half the grid's total extent, negated, gives cell 0,0; for example, 4 by 2 cells of size
        // 1 put it at (-2, -1) from the centre.
        Vector3 topLeft = new Vector3(CellsHorizontal, CellsVertical, 0);
        topLeft.Scale(GridSize);
        topLeft *= -0.5f;
        topLeft += transform.position;

        Gizmos.color = new Color(0.5f, 1f, 0.5f, 0.2f);
		for (int x = 0; x < CellsHorizontal; x++)
		{
			for (int y = 0; y < CellsVertical; y++)
			{
                Gizmos.DrawCube(topLeft + new Vector3(x * GridSize.x, y * GridSize.y, 0), new Vector3(GridSize.x - 0.05f, GridSize.y - 0.05f, 1)); 
			}
		}
	}
    /// <summary>
    /// Returns the same point the gizmo cube for that cell is centred on; indices are not clamped,
    /// so out-of-range values extrapolate past the grid.
    /// </summary>
    public Vector3 GetCellPosition(int gridX, int gridY)
	{
        return transform.position + new Vector3(GridSize.x * CellsHorizontal * -0.5f + GridSize.x * gridX, 
                                                GridSize.y * CellsVertical * -0.5f + GridSize.y * gridY, 
                                                0);
	}
}
