namespace App
{
	/// <summary>
	/// Gives the one instance of T, built on first use (scene objects read it in Awake, in any order).
	/// </summary>
	internal class ServiceLocator<T> where T : class, new()
	{
		private static T serviceContainer;

		internal static T ServiceContainer
		{
			get
			{
				// Each T has its own static field, so there is one instance per type, built on
				// first read.
				if (serviceContainer == null)
				{
					serviceContainer = new T();
				}
				return serviceContainer;
			}
		}
	}
}
