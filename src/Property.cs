using System.Collections.Generic;

public class Property
{
    #region Fields

    private int m_Value;

    private int m_InitValue;

    private int m_MaxValue;

    private int m_ID;

    private string m_Activation;

    private static Dictionary<string, int> nj;

    private static Dictionary<string, int> nk;
    #endregion

    public Property (string name, int initvalue, int maxvalue, string rule, int id)
    {
		Name = name;
		m_InitValue = m_Value = initvalue;
		m_MaxValue = maxvalue;
		m_Activation = rule;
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
        switch (m_Activation)
        {
            case ">":                
                isActive = m_Value > m_MaxValue;
            break;
            case "<":
                isActive = m_Value < m_MaxValue;
            break;
            case "==":
                isActive = m_Value == m_MaxValue;
            break;
            case ">=":
                isActive = m_Value >= m_MaxValue;
                break;
            case "<=":
                isActive = m_Value <= m_MaxValue;
                break;
        }

        return isActive;
    }

    public float Progress ()
    {
        switch (m_Activation)
        {
            case "<":
                return (float)m_MaxValue / (float)m_Value;
            default:
                return (float)m_Value / (float)m_MaxValue;
        }
    }
    #endregion
}
