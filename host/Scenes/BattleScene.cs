// The BattleMap and Tutorial scenes (being built).
public static class BattleScene
{
    public static void Build(bool tutorial)
    {
    }
}
