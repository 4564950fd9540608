// The battle's rules: Gun's ballistics and upgrade clamps, BattleMap's empty spawn point, the scoreboard's order.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleRuleTests
{
    [Theory]
    [InlineData(40, 1, -5.8f)]
    public void LongRangeBallReachesItsPointInFlightTime(float distance, float time, float drop)
    {
        Gun gun = new GameObject("gun").AddComponent<Gun>();
        // ShootingAngle returns degrees, which are turned into radians for the sine and cosine
        // below and back into degrees for ProjectileSpeed.
        float angle = gun.ShootingAngle(distance, time, drop) * Mathf.Deg2Rad;
        float speed = gun.ProjectileSpeed(angle * Mathf.Rad2Deg, distance, time);
        // The flight is checked against gravity 10, the 5·t² term. For 40 in 1 s with a drop of
        // -5.8, the horizontal component must be 40 and the vertical one -0.8, so the angle is
        // about -1.15° and the speed about 40.008.
        Assert.Equal(distance, speed * time * Mathf.Cos(angle), 2);
        Assert.Equal(drop, speed * time * Mathf.Sin(angle) - 5 * time * time, 2);
    }

    [Theory]
    [InlineData(20, 50, 27.891f)]
    public void ShortRangeSpeedReachesMaxRangeAtTheGunsHighestAngle(float angle, float range, float speed)
    {
        // The expected 27.891 agrees with a flat-ground range of v²·sin(2·20°)/10 = 50:
        // 50·10/0.6428 ≈ 777.9, whose root is 27.89.
        Assert.Equal(speed, new GameObject("gun").AddComponent<Gun>().ShortRangeSpeed(angle, range), 2);
    }

    // Upgrades at their highest or lowest saved values, and the bonus of a bonus battle (10: none).
    [Theory]
    [InlineData(10, true, 30, 250, 5, 20, 100, 2)]
    [InlineData(10, false, 20, 150, 7, 10, 50, 4)]
    [InlineData(3, false, 25, 150, 7, 10, 50, 4)]
    [InlineData(4, false, 20, 200, 7, 10, 50, 4)]
    [InlineData(5, false, 20, 150, 6, 10, 50, 4)]
    [InlineData(6, false, 20, 150, 7, 15, 50, 4)]
    [InlineData(7, false, 20, 150, 7, 10, 75, 4)]
    [InlineData(8, false, 20, 150, 7, 10, 50, 3)]
    public void GunsClampUpgradesAndAddTheBonus(int bonus, bool high, int damage, float range, float rof, int srDamage, float srRange, float srRof)
    {
        // The scene starts with no settling time, so the values below are saved before Game.Run
        // advances it.
        Game.Start("BattleMap", 0);
        foreach (string gun in new[] { "LongRange", "ShortRange" })
        {
            // The saved values overshoot in both directions: 99, 999 and 1 in the high case, 1, 1
            // and -9 in the low one, so the expected numbers are the clamp limits. Each bonus row
            // then differs from the low row in one value; for example, bonus 3 raises deck damage
            // from 20 to 25, and bonus 5 lowers the deck rate from 7 to 6.
            SecurePlayerPrefs.SetFloat(gun + "Damage", high ? 99 : 1);
            SecurePlayerPrefs.SetFloat(gun + "Range", high ? 999 : 1);
            SecurePlayerPrefs.SetFloat(gun + "Rof", high ? 1 : -9);
        }
        SecurePlayerPrefs.SetInt("Bonus", bonus);
        Game.Run(0.2f);
        HUDController hud = BattleTests.Me.GetComponent<HUDController>();
        // Boxed values also compare by type, so Damage must be an int and MaxRange and RateOfFire
        // must be floats. The range graphic's x scale is twice the range, for example 500 for 250.
        Assert.Equal(new object[] { damage, range, rof, range * 2 },
            new object[] { hud.DeckGun.Damage, hud.DeckGun.MaxRange, hud.DeckGun.RateOfFire, hud.DeckGun.MaxRangeGraphic.localScale.x });
        foreach (Gun side in new[] { hud.LeftGun, hud.RightGun })
            Assert.Equal(new object[] { srDamage, srRange, srRof }, new object[] { side.Damage, side.MaxRange, side.RateOfFire });
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EmptySpawnPointIsTwoToFiveHundredFromTheNearestActiveShip()
    {
        Game.Start("BattleMap", 0);
        BattleMap map = BattleTests.S<BattleMap>();
        map.SpawnPlaces = new[] { 100, 300, 600 }.Select(z => At(z).transform).ToList();
        GameObject ship = At(0), sunk = At(300);
        sunk.SetActive(false);
        PhotonController.ALL_SHIPS.AddRange(new[] { ship, sunk });
        // The spawn places are at z 100, 300 and 600, and the only active ship is at 0, since the
        // one at 300 is inactive. Only 300 lies 200 to 500 away, so every one of the 20 calls must
        // return it.
        Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(300, map.GetEmtySpawnPoint().position.z));

        // With the ship at 2000, every place is 1400 to 1900 away, outside that band, and all
        // three places must still come back across 60 calls.
        ship.transform.position = new Vector3(0, 0, 2000);
        Assert.Equal(3, Picks(map));
    }

    private static GameObject At(float z)
    {
        GameObject go = new GameObject("at" + z);
        go.transform.position = new Vector3(0, 0, z);
        return go;
    }

    private static int Picks(BattleMap map)
    {
        // Counts the different transforms returned by 60 calls.
        return Enumerable.Range(0, 60).Select(i => map.GetEmtySpawnPoint()).Distinct().Count();
    }

    [Fact]
    public void ScoreboardSortsByPointsWithOwnRowDarkBlueAndBlankRows()
    {
        BattleTests.Battle(0.2f);
        List<ShipGameStats> ships = PhotonController.ALL_SHIPS.Select(s => s.GetComponent<ShipGameStats>()).ToList();
        // This gives distinct, unsorted points: ships 0 to 4 get 0, 41, 82, 13 and 54. With up to
        // 11 ships no two tie, so the expected order is unambiguous.
        for (int i = 0; i < ships.Count; i++)
            ships[i].Points = (i * 37) % 11 * 10 + i;
        ships[0].ShowGameStats();
        List<ShipGameStats> sorted = ships.OrderByDescending(s => s.Points).ToList();
        Transform rows = BattleTests.S<UI_Battle>().GameInfo.transform;
        for (int i = 0; i < 10; i++)
        {
            // Each of the 10 rows is a child named by its index, holding Name, Score, Kills and
            // Deaths texts. Rows past the ship count must be blank.
            string[] cells = new[] { "Name", "Score", "Kills", "Deaths" }.Select(c => rows.FindChild(i + "/" + c).GetComponent<Text>().text).ToArray();
            if (i >= sorted.Count)
            {
                Assert.All(cells, c => Assert.Equal("", c));
                continue;
            }
            string[] stats = { sorted[i].Name, sorted[i].Points.ToString(), sorted[i].Kills.ToString(), sorted[i].Deaths.ToString() };
            bool own = sorted[i].gameObject == BattleTests.Me;
            // The player's own row wraps every cell in a darkblue rich-text color tag.
            Assert.Equal(stats.Select(s => own ? "<color=darkblue>" + s + "</color>" : s), cells);
        }
        Assert.Empty(Engine.Errors);
    }
}
