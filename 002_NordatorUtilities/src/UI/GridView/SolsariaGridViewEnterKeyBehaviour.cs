/*
 * Sets where Enter moves in a grid. The tens digit picks the first direction, 0 for down and 10
 * for right. The ones digit adds 1 to turn to the other direction next and 2 to skip disabled
 * cells, so 13 is right, then down, skipping disabled cells.
 */
namespace Nordator.Utilities.UI.GridView
{
public enum SolsariaGridViewEnterKeyBehaviour
{
    Down = 0,
    DownThenRigth = 1,
    DownIgnoreDisabled = 2,
    DownThenRigthIgnoreDisabled = 3,
    Rigth = 10,
    RigthThenDown = 11,
    RigthIgnoreDisabled = 12,
    RigthThenDownIgnoreDisabled = 13
}
}
