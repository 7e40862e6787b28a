namespace SolriTra
{
	/// <summary>
	/// One service a camera offers (e.g. "camera"), with the URL its action list is called at.
	/// </summary>
	public class ApiService
	{
		private readonly string m_Name;
		private readonly string m_ActionListUrl;

		public ApiService (string name, string actionListUrl)
		{
			m_Name = name;
			m_ActionListUrl = actionListUrl;
		}

		public string GetName ()
		{
			return m_Name;
		}

		public string GetActionListUrl ()
		{
			return m_ActionListUrl;
		}
	}
}
