/*
 * Moves an object one grid cell at a time in response to the Horizontal and Vertical axes. Each
 * frame it advances progress toward a target cell, picks a new target only while resting on a
 * cell, sets an interpolated target position, and eases the transform toward it. Start requires a
 * GameObject tagged Grid that carries a Grid component.
 */
using UnityEngine;

public class GridTrailHead : MonoBehaviour
{
	[Tooltip("Speed of the head, unit: grid cells per second.")]
    public float TravelSpeed = 3;
    public float EaseFactor = 5;

    public int GridX;
    public int GridY;

    Grid _grid;
    int _targetGridX;
    int _targetGridY;
    float _travelProgress;
    Vector3 _targetPosition;

	void Start ()
	{
        _grid = GameObject.FindGameObjectWithTag("Grid").GetComponent<Grid>();

        // Snaps to the starting cell so easing begins at rest instead of sliding in from the scene
        // position.
        transform.position = _targetPosition = _grid.GetCellPosition(GridX, GridY);

        _targetGridX = GridX;
        _targetGridY = GridY;
	}

    /// <summary>
    /// Progress runs before direction so that arriving on a cell lets a new target be chosen in the
    /// same frame, and moveTrail then uses the carried-over progress.
    /// </summary>
    void Update ()
	{
        updateProgression();
        updateDirection();
        moveTrail();
        easeToTargetPosition();
    }

    void easeToTargetPosition()
    {
        // Exponential smoothing: with EaseFactor 5 at 60 frames per second, the head closes about
        // 8% of the remaining gap each frame.
        transform.position = Vector3.Lerp(transform.position, _targetPosition, Time.deltaTime * EaseFactor);
    }

    void updateProgression()
	{
		if (GridX == _targetGridX && GridY == _targetGridY)
			return;

		_travelProgress += Time.deltaTime * TravelSpeed;

        if (_travelProgress >= 1)
        {
            GridX = _targetGridX;
            GridY = _targetGridY;
            // Subtracting 1 instead of zeroing keeps the overshoot; for example, progress 1.2
            // leaves 0.2 toward the next cell when input continues.
            _travelProgress--;
        }
	}
    void updateDirection()
	{
		if (GridX != _targetGridX || GridY != _targetGridY)
			return;

		// No Input = No Movement
		float xAxis = Input.GetAxis("Horizontal");
		float yAxis = Input.GetAxis("Vertical");

        if (Mathf.Approximately(xAxis, 0f) && Mathf.Approximately(yAxis, 0f))
			return;

		// Get direction based on angle, and set target index
		float angle = Mathf.Atan2(yAxis, xAxis);

		// Atan2 gives radians in (-π, π], and each direction covers a quarter-turn band; for
		// example, input (1, 0.5) gives about 0.46, which falls in Right.
		if (angle > -0.25f * Mathf.PI && angle <= 0.25f * Mathf.PI)	// Right
		{
			// Edge checks keep the target index inside the grid, so input toward a border is
			// ignored.
			if (GridX != _grid.CellsHorizontal - 1) 
				_targetGridX += 1;
		}
		else if (angle > 0.25f * Mathf.PI && angle <= 0.75f * Mathf.PI)// Up
		{
			if (GridY != _grid.CellsVertical - 1)
				_targetGridY += 1;
		}
		else if (angle > -0.75f * Mathf.PI && angle <= 0.25f * Mathf.PI)// Down
		{
			if (GridY != 0) 
				_targetGridY -= 1;
		}
		else														// Left
		{
			if (GridX != 0)
				_targetGridX -= 1;
		}
	}
    void moveTrail()
	{
		// At rest, the target is the cell itself and progress is cleared, so a later move starts
		// from zero.
		if (GridX == _targetGridX && GridY == _targetGridY)
		{
            _targetPosition = _grid.GetCellPosition(GridX, GridY);

            _travelProgress = 0;
            return;
		}

        // Between cells, the target position slides linearly from the current cell to the target
        // cell by _travelProgress.
        _targetPosition = Vector3.Lerp(_grid.GetCellPosition(GridX, GridY), _grid.GetCellPosition(_targetGridX, _targetGridY), _travelProgress);
    }
}
