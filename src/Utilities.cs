/// <summary>
/// Field constants; on the axial grid a neighbour is always the same index step away.
/// </summary>
public static class Utilities
{
    public const int FieldWidth = 8;
    public const int FieldHeight = 5;

    /// <summary>
    /// A row's index step: one more than the field's width, so rows never touch.
    /// </summary>
    public const int IndexStride = FieldWidth + 1;

    /// <summary>
    /// Index steps to the six neighbours: east, west, south-east, north-west, north-east,
    /// south-west.
    /// </summary>
    public static readonly int[] Directions = { 1, -1, IndexStride, -IndexStride, 1 - IndexStride, IndexStride - 1 };
}
