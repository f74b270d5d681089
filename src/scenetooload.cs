// The scene that the loading screen (sceneManager) loads; whoever opens the loading screen sets it first.
public class scenetooload
{
	public static string sceneToLoad;
}
