// The MainMenu scene (being built).
public static class MainMenuScene
{
    public static void Build()
    {
    }
}
