/*
 * Holds four independent pixel insets that BaseColumnStyle adds around its control when it sizes
 * and places it. Values are stored exactly as given, with no range checks, so negative values are
 * kept as well.
 */
namespace Nordator.Utilities.UI.DataGrid;

/// <summary>
/// Padding object for use with BaseColumnStyle.
/// </summary>
public class ColumnStylePadding
{

    #region Member Variables
    private int m_left;
    private int m_right;
    private int m_top;
    private int m_bottom;
    #endregion


    #region Public Properties

    public int Left
    {
        get { return m_left; }
        set { m_left = value; }
    }

    public int Right
    {
        get { return m_right; }
        set { m_right = value; }
    }

    public int Top
    {
        get { return m_top; }
        set { m_top = value; }
    }

    public int Bottom
    {
        get { return m_bottom; }
        set { m_bottom = value; }
    }

    /// <summary>
    /// Sets all four sides to one value; the single-value constructor uses this, so new
    /// ColumnStylePadding(0) gives no inset on any side.
    /// </summary>
    public void SetPadding(int padValue)
    {
        this.m_left = padValue;
        this.m_right = padValue;
        this.m_top = padValue;
        this.m_bottom = padValue;
    }

    /// <summary>
    /// Arguments run clockwise from the top (top, right, bottom, left), the same order the
    /// four-value constructor and the private helper use.
    /// </summary>
    public void SetPadding(int top,int right, int bottom, int left)
    {
        this.UpdatePaddingValues(top,right,bottom,left);
    }

    #endregion

    #region Constructors
    public ColumnStylePadding(int padValue)
    {
        this.SetPadding(padValue);
    }

    public ColumnStylePadding(int top, int right, int bottom, int left)
    {
        UpdatePaddingValues(top, right, bottom, left);
    }
    #endregion

    #region Methods
    /// <summary>
    /// Helper method when updating padding values
    /// </summary>
    /// <param name="top">top value</param>
    /// <param name="right">right value</param>
    /// <param name="bottom">bottom value</param>
    /// <param name="left">left value</param>
    private void UpdatePaddingValues(int top, int right, int bottom, int left)
    {
        this.m_top = top;
        this.m_right = right;
        this.m_bottom = bottom;
        this.m_left = left;
    }
    #endregion
}
