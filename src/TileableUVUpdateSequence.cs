/*
 * Offsets the material texture to show tile NewIndex of a Columns by Rows sheet.
 */
using UnityEngine;

public class TileableUVUpdateSequence : SequenceableAction
{
    public int Columns;
    public int Rows;
    public int NewIndex;
    public MeshRenderer MeshToModify;

    public override void OnStartAction()
    {
        // With Columns 4, Rows 2 and NewIndex 5, x is 1/4 = 0.25 and y is -1/2 = -0.5.
        MeshToModify.material.mainTextureOffset = new Vector2((float)(NewIndex % Columns) / Columns, (float)(-NewIndex / Columns) / Rows);
        ActionComplete();
    }
}
