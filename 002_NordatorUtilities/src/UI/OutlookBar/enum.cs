/*
 * Options for a bar's animation speed curve, what a highlighted button shows, and where category
 * text is placed.
 */
namespace Nordator.Utilities.UI.OutlookBar
{
public enum AnimationType
{
    FastSlow,
    SlowFast,
    None
}

public enum ButtonHighlightType
{
    ImageOnly,
    ImageAndText
}

public enum CategoryLayoutType
{
    TextRight,
    TextBelow
}

}
