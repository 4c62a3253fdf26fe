namespace SoldeNix
{
	/// <summary>
	/// The controller of a loaded scene. SceneManager passes it the data of the load and waits
	/// until it reports Initialized.
	/// </summary>
	public interface ISceneViewController
	{
		bool Initialized { get; }

		void Initialize(object loadData);
	}
}
