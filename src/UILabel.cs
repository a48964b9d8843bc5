/// <summary>
/// Labels that show a localized string, or their own first text, as the format of their values.
/// </summary>
public partial class UILabel
{
	private string m_format = null;

	public void SetKey(string key)
	{
		m_format = ExLocalization.Instance.GetString(key);
	}

	public void SetParam(params object[] values)
	{
		if (m_format == null)
		{
			m_format = text;
		}
		text = string.Format(m_format, values);
	}
}
