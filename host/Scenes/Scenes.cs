// The scenes of the game, registered by the names that SceneManager.LoadScene uses.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", MainMenuScene.Build);
        Engine.RegisterScene("BattleMap", () => BattleScene.Build(false));
        Engine.RegisterScene("Tutorial", () => BattleScene.Build(true));
        Engine.RegisterScene("Benchmark", OtherScenes.Benchmark);
        Engine.RegisterScene("TestPhoton", OtherScenes.TestPhoton);
        Engine.RegisterScene("TestRot", OtherScenes.TestRot);
        Engine.RegisterScene("Prototype", OtherScenes.Prototype);
    }
}
