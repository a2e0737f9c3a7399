/// <summary>
/// Tracks one integer counter against a target. Value can be set freely and MaxValue is the target.
/// A rule string matched against Archive constants decides how the two are compared. IsActive
/// reports whether that comparison holds, and Progress turns it into a ratio that achievements
/// average over their properties.
/// </summary>
public class Property
{
    #region Fields

    private int m_Value;

    private int m_InitValue;

    private int m_MaxValue;

    private int m_ID;

    private string m_Rule;
    #endregion

    public Property (string name, int initvalue, int maxvalue, string rule, int id)
    {
		Name = name;
		m_InitValue = m_Value = initvalue;
		m_MaxValue = maxvalue;
		m_Rule = rule;
		m_ID = id;
    }

    #region public Fields

    public string Name
    {
        get;
        private set;
    }

    public int ID
    {
        get
        {
            return m_ID;
        }
    }

    public int MaxValue
    {
        get
        {
            return m_MaxValue;
        }
    }

    public int Value 
    {
        get
        {
            return m_Value;
        }
        set
        {
            m_Value = value;
        }
    }
    #endregion

    #region public Methods

    public bool IsActive ()
    {
        bool isActive = false;
        // A rule that matches none of the five cases, including null, leaves the result false.
        switch (m_Rule)
        {
            case Archive.GraterThan:                
                isActive = m_Value > m_MaxValue;
            break;
            case Archive.LesserThan:
                isActive = m_Value < m_MaxValue;
            break;
            case Archive.Equal:
                isActive = m_Value == m_MaxValue;
            break;
            case Archive.GraterThanOrEqual:
                isActive = m_Value >= m_MaxValue;
                break;
            case Archive.LesserThanOrEqual:
                isActive = m_Value <= m_MaxValue;
                break;
        }

        return isActive;
    }

    public float Progress ()
    {
        // For LesserThan the ratio is inverted, so it rises as Value falls toward the target: a
        // max of 10 with a value of 20 gives 0.5. Every other rule gives Value over MaxValue, so 3
        // of 10 gives 0.3.
        switch (m_Rule)
        {
            case Archive.LesserThan:
                return (float)m_MaxValue / m_Value;
            default:
                return (float)m_Value / m_MaxValue;
        }
    }
    #endregion
}
