/// <summary>
/// Line: an enemy attacks only along the direction it faces. Area: it attacks along all six
/// directions.
/// </summary>
public enum AttackRangeType
{
    Line,
    Area
}
