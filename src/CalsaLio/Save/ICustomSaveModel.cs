namespace CalsaLio.Save
{
	/// <summary>
	/// One saved object per type, kept across sessions.
	/// </summary>
	public interface ICustomSaveModel
	{
		T GetCustom<T>() where T : new();

		void SetCustom<T>(T obj);
	}
}
