using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hex cell. Distances and directions come from the cell centres on the ground plane: the
/// nearest other cell of the grid gives the step between neighbours, and that step turned by 60
/// degrees gives the second axis. Any grid orientation works this way.
/// </summary>
public abstract class Hexagon : Cell
{
    // The six neighbour steps in (first axis, second axis) units, counter-clockwise.
    static readonly int[,] Directions = { { 1, 0 }, { 0, 1 }, { -1, 1 }, { -1, 0 }, { 0, -1 }, { 1, -1 } };

    bool hasAxes;
    float qx, qz, rx, rz;

    public override int GetDistance(Cell other)
    {
        int q, r;
        ToAxial(other, out q, out r);
        return Steps(q, r);
    }

    public override List<Cell> GetNeighbours(List<Cell> cells, int dist = 1, bool onlyRing = true)
    {
        // A dist of 0 still means the adjacent cells.
        int max = Math.Max(dist, 1);
        return cells.FindAll(c =>
        {
            int d = GetDistance(c);
            return d == max || (!onlyRing && d >= 1 && d < max);
        });
    }

    /// <summary>
    /// The cells the unit on this cell can attack: straight lines from here, AttackRangeFrom to
    /// AttackRange steps long.
    /// </summary>
    public List<Cell> GetAttackcRangeCells(List<Cell> cells, Unit unit)
    {
        List<Cell> result = new List<Cell>();
        foreach (List<Cell> path in GetAttackPathsByDirections(cells, unit))
        {
            result.AddRange(path);
        }
        return result;
    }

    /// <summary>
    /// One path for each direction the unit attacks in, nearest cell first. An enemy with a line
    /// attack only hits along the direction it faces; other units, and area attacks, cover all six
    /// directions. Paths are not cut at blockers.
    /// </summary>
    public IEnumerable<List<Cell>> GetAttackPathsByDirections(List<Cell> cells, Unit unit)
    {
        FindAxes();
        int facing = -1;
        if (unit.gameObject.tag == "Enemy" && unit.attackRangeType != AttackRangeType.Area)
        {
            float best = float.MinValue;
            Vector3 forward = unit.transform.forward;
            for (int k = 0; k < 6; k++)
            {
                float dot = (Directions[k, 0] * qx + Directions[k, 1] * rx) * forward.x
                    + (Directions[k, 0] * qz + Directions[k, 1] * rz) * forward.z;
                if (dot > best)
                {
                    best = dot;
                    facing = k;
                }
            }
        }

        SortedList<int, Cell>[] lines = new SortedList<int, Cell>[6];
        for (int k = 0; k < 6; k++)
        {
            lines[k] = new SortedList<int, Cell>();
        }
        foreach (Cell cell in cells)
        {
            int q, r;
            ToAxial(cell, out q, out r);
            int step = Steps(q, r);
            if (step < 1 || step < unit.AttackRangeFrom || step > unit.AttackRange)
                continue;
            for (int k = 0; k < 6; k++)
            {
                if ((facing < 0 || k == facing) && q == step * Directions[k, 0] && r == step * Directions[k, 1]
                    && !lines[k].ContainsKey(step))
                {
                    lines[k].Add(step, cell);
                }
            }
        }

        List<List<Cell>> paths = new List<List<Cell>>();
        foreach (SortedList<int, Cell> line in lines)
        {
            if (line.Count > 0)
                paths.Add(new List<Cell>(line.Values));
        }
        return paths;
    }

    static int Steps(int q, int r)
    {
        return (Math.Abs(q) + Math.Abs(r) + Math.Abs(q + r)) / 2;
    }

    void ToAxial(Cell other, out int q, out int r)
    {
        FindAxes();
        Vector3 d = other.transform.position - transform.position;
        float det = qx * rz - qz * rx;
        q = (int)Math.Round((d.x * rz - d.z * rx) / det);
        r = (int)Math.Round((qx * d.z - qz * d.x) / det);
    }

    void FindAxes()
    {
        if (hasAxes)
            return;
        IEnumerable<Cell> grid = transform.parent != null
            ? (IEnumerable<Cell>)transform.parent.GetComponentsInChildren<Cell>()
            : FindObjectsOfType<Cell>();
        float nearest = float.MaxValue;
        qx = 1f;
        qz = 0f;
        foreach (Cell cell in grid)
        {
            Vector3 d = cell.transform.position - transform.position;
            float sq = d.x * d.x + d.z * d.z;
            if (sq > 1e-6f && sq < nearest)
            {
                nearest = sq;
                qx = d.x;
                qz = d.z;
            }
        }
        // The second axis is the first turned by 60 degrees.
        rx = qx * 0.5f - qz * 0.8660254f;
        rz = qx * 0.8660254f + qz * 0.5f;
        hasAxes = true;
    }
}
