/*
 * Plays the game through text commands sent one at a time to Host.Execute, then checks scene
 * objects, labels, gold and monsters with xUnit assertions. The helpers look objects up by
 * slash-separated paths through Host.Find and read a component or a text label from them.
 * PlaceTower clicks a tile and then a tower button, in that order. Every test begins with a scene
 * command and then drives the shop or the game scene.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityRoyale;
using Xunit;

// The scenes and the engine stand-in are shared state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a job through the example's scenes and commands, as a player types them.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Commands run in the order given and this helper resets nothing between them, so each one
    /// acts on the scene the earlier ones left.
    /// </summary>
    static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Host.Execute(command);
    }

    static T Get<T>(string path) => Host.Find(path).GetComponent<T>();
    static string Label(string path) => Get<TextMeshProUGUI>(path).text;
    static PlayerManager Player => Get<PlayerManager>("MapGen");
    /// <summary>
    /// Tile names carry both coordinates, so Tile(3, 5) reads MapGen/Tile_3_5.
    /// </summary>
    static TileClick Tile(int x, int y) => Get<TileClick>("MapGen/Tile_" + x + "_" + y);
    static Monster[] Monsters => Object.FindObjectsOfType<Monster>();

    /// <summary>
    /// Returns only the direct children, in their order under the transform; grandchildren are not
    /// included.
    /// </summary>
    static List<GameObject> Children(string path)
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in Host.Find(path).transform)
            children.Add(child.gameObject);
        return children;
    }

    /// <summary>
    /// The slot defaults to 1, so PlaceTower(2, 2, 2) clicks MapGen/Tile_2_2 and then
    /// Canvas/TowerButton2.
    /// </summary>
    static void PlaceTower(int x, int y, int slot = 1) => Run("click MapGen/Tile_" + x + "_" + y, "click Canvas/TowerButton" + slot);

    [Fact]
    public void ShopListsEveryTowerAndSummonAndOnlySummonsDrag()
    {
        Run("scene shop");
        List<GameObject> towers = Children("Canvas/ShopTowers"), summons = Children("Canvas/ShopSummons");
        Assert.Equal(new[] { "Archer", "Frost", "Cannon" }, towers.Select(t => t.GetComponentInChildren<Text>().text));
        Assert.Equal(new[] { "Goblin", "Orc", "Bat" }, summons.Select(s => s.GetComponentInChildren<Text>().text));
        // Each item's Icon child must show a sprite named after the item's label, for example
        // "Goblin icon" for the Goblin entry.
        Assert.All(towers.Concat(summons), item => Assert.Equal(item.GetComponentInChildren<Text>().text + " icon", item.transform.Find("Icon").GetComponent<Image>().sprite.name));
        Assert.All(towers, tower => Assert.Null(tower.GetComponent<Draggable>()));
        Assert.All(summons, summon => Assert.NotNull(summon.GetComponent<Draggable>()));
    }

    [Fact]
    public void DeckShowsThreeSlotsTheEmptyOnesGrey()
    {
        Run("scene shop");
        foreach (string deck in new[] { "Canvas/TowerDeck", "Canvas/SummonDeckViewer" })
        {
            List<GameObject> slots = Children(deck);
            // Each deck is expected to have its first two slots not grey and its third slot grey
            // with an empty label.
            Assert.Equal(new[] { false, false, true }, slots.Select(slot => slot.GetComponent<Image>().color == Color.grey));
            Assert.Equal("", slots[2].GetComponentInChildren<Text>().text);
        }
    }

    [Fact]
    public void DraggingASummonOntoADeckSlotPutsItThere()
    {
        Run("scene shop");
        // The dragged object is held before the drop so the test can check afterwards that it went
        // back to local position zero with full alpha.
        GameObject dragged = Host.Find("Canvas/ShopSummons/2");
        Run("drag Canvas/ShopSummons/2 onto Canvas/SummonDeckViewer/0");
        // Item 2 (Bat) dropped on slot 0 must replace the deck asset's first summon, leaving Bat,
        // Orc and the empty third slot.
        Assert.Equal("Bat", Get<DeckSummonDisplay>("Canvas/SummonDeckViewer").deck.summons[0].summonName);
        Assert.Equal(new[] { "Bat", "Orc", "" }, Children("Canvas/SummonDeckViewer").Select(s => s.GetComponentInChildren<Text>().text));
        Assert.Equal(Vector3.zero, dragged.transform.localPosition);
        Assert.Equal(1f, dragged.GetComponent<CanvasGroup>().alpha);

        // Item 0 (Goblin) dropped on the empty third slot fills it.
        Run("drag Canvas/ShopSummons/0 onto Canvas/SummonDeckViewer/2");
        Assert.Equal(new[] { "Bat", "Orc", "Goblin" }, Children("Canvas/SummonDeckViewer").Select(s => s.GetComponentInChildren<Text>().text));
    }

    [Fact]
    public void ClickingAShopTowerOpensItsInfoWithOneCardPerTier()
    {
        Run("scene shop", "click Canvas/ShopTowers/0");
        GameObject panel = Host.Find("Canvas/PanelInfoSummon");
        Assert.Equal(new[] { "Archer", "2", "3", "10" }, new[] { "Name", "Damage", "Range", "Cost" }.Select(n => Label("Canvas/PanelInfoSummon/" + n)));
        List<GameObject> cards = Children("Canvas/PanelInfoSummon/Tiers");
        Assert.Equal(new[] { "1", "2", "3" }, cards.Select(c => c.transform.Find("Tier").GetComponent<TextMeshProUGUI>().text));
        // Only the last tier card has its Arrow hidden.
        Assert.Equal(new[] { true, true, false }, cards.Select(c => c.transform.Find("Arrow").gameObject.activeSelf));

        // Clicking card 2 renames the panel to the third tier. Because Object.Equals compares
        // references, the list comparison checks that the cards are the same objects and were not
        // rebuilt.
        Run("click Canvas/PanelInfoSummon/Tiers/2");
        Assert.Equal("Archer III", Label("Canvas/PanelInfoSummon/Name"));
        Assert.Equal(cards, Children("Canvas/PanelInfoSummon/Tiers"));

        Run("click Canvas/PanelInfoSummon/CloseButton");
        // The held reference stays valid and shows the panel as inactive, so closing hides it
        // rather than destroying it.
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void StatEditorChangesATierInTheAssetAndTheLabel()
    {
        Run("scene shop", "click Canvas/ShopSummons/0");
        Assert.Equal(new[] { "Palier 1", "Palier 2", "Palier 3" }, Children("Canvas/PanelInfoSummon/Steps").Select(b => b.transform.Find("Title").GetComponent<TextMeshProUGUI>().text));
        // The test expects the second step (Steps/1) to edit upgrades[0], and it holds that asset
        // to read the stored values.
        SummonUpgrade goblin2 = Get<ShopSummonDisplay>("Canvas/ShopSummons").shop.summons[0].upgrades[0];

        // Row 0 edits health and row 1 edits speed: Plus must give health 10 and Minus must give
        // speed 2.1, which the label shows with two decimals as 2.10.
        Run("click Canvas/PanelInfoSummon/Steps/1/Rows/0/Plus");
        Assert.Equal(10, goblin2.health);
        Run("click Canvas/PanelInfoSummon/Steps/1/Rows/1/Minus");
        Assert.Equal(2.1f, goblin2.speed);
        Assert.Equal("2.10", Label("Canvas/PanelInfoSummon/Steps/1/Rows/1/Value"));
    }

    [Fact]
    public void UpPanelPlaysAfterThreeSeconds()
    {
        // At 2.8 seconds nothing has played yet, and 0.3 seconds more crosses the three-second
        // mark.
        Run("scene shop", "wait 2.8");
        Animator animator = Get<Animator>("Canvas/UpPanel");
        Assert.Null(animator.playing);
        Run("wait 0.3");
        Assert.Equal("UpPanel", animator.playing);
    }

    [Fact]
    public void PlacingATowerOnTheSelectedTileTakesItsCost()
    {
        // Console output is captured while the scene loads and a tower button is clicked with no
        // tile chosen. Debug.LogError and Guard write "Error" to the console, so this check fails
        // if a script throws or logs an error.
        System.IO.TextWriter console = System.Console.Out, log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        Run("scene game", "click Canvas/TowerButton1");
        System.Console.SetOut(console);
        Assert.DoesNotContain("Error", log.ToString());
        Assert.Equal("50", Label("Canvas/Gold"));
        PlaceTower(3, 5);
        // A tower on tile (3, 5) stands at world (3, 0, 5), so the tile's x maps to world x and
        // its y to world z. Gold falls by 10, from 50 to 40.
        Assert.Equal(new Vector3(3, 0, 5), Tile(3, 5).getTower().transform.position);
        Assert.Equal("40", Label("Canvas/Gold"));
    }

    [Fact]
    public void TowersShootSlowAndAKillPaysHalfTheSummonCost()
    {
        Run("scene game");
        // Income is set to zero so that only the kill changes the gold.
        Player.income = 0;
        PlaceTower(2, 2, 2);
        PlaceTower(4, 2, 1);
        // A press followed at once by a release summons from button 0. The test reads the cyan
        // colour after half a second as the mark of the Frost tower's slow.
        Run("press Canvas/SummonButton0", "release Canvas/SummonButton0", "wait 0.5");
        Monster goblin = Monsters.Single();
        Assert.Equal(Color.cyan, goblin.GetComponent<Renderer>().material.color);
        float before = goblin.transform.position.z;
        Run("wait 0.5");
        // While slowed, the goblin must advance 0.4 to 0.6 along z in 0.5 seconds, about one unit
        // per second.
        Assert.InRange(goblin.transform.position.z - before, 0.4f, 0.6f);
        int gold = Player.CurrentGold;
        Run("wait 3");
        Assert.Empty(Monsters);
        // The kill must pay half the summon cost, which is 3 gold here.
        Assert.Equal(gold + 3, Player.CurrentGold);
    }

    [Fact]
    public void TwoProjectilesReachingAMonsterTheFirstKillsPayOnce()
    {
        Run("scene game");
        Player.income = 0;
        PlaceTower(2, 3);
        PlaceTower(4, 3);
        // The summon is expected to cost 6, so the final gold must be the current gold minus 6
        // plus 3. A second payment from the other projectile would add 3 more.
        int gold = Player.CurrentGold - 6;
        Run("press Canvas/SummonButton0", "release Canvas/SummonButton0", "wait 3");
        Assert.Empty(Monsters);
        Assert.Equal(gold + 3, Player.CurrentGold);
    }

    [Fact]
    public void ClickingATowerOpensTheLevelUpPanelAndUpgradeReplacesIt()
    {
        Run("scene game");
        PlaceTower(3, 5);
        // Tower(Clone) is the name that Instantiate gives the placed tower.
        Run("click Tower(Clone)");
        Assert.Equal("15", Label("Canvas/LevelUpPanel/Price"));

        Run("click Canvas/LevelUpPanel/UpgradeButton");
        // The panel must be gone entirely, not merely hidden.
        Assert.Null(Host.Find("Canvas/LevelUpPanel"));
        Assert.Equal(2, Tile(3, 5).getTower().GetComponent<TowerAttack>().GetTowerDefinition().palier);
        Assert.Equal("2", Tile(3, 5).getTower().GetComponent<TwPalierViewer>().textObj.text);
        // Upgrading must replace the old tower and not keep it beside the new one.
        Assert.Single(Object.FindObjectsOfType<TowerAttack>());
        // 50 gold, minus 10 for the tower, minus 15 for the upgrade, leaves 25.
        Assert.Equal(25, Player.CurrentGold);
    }

    [Fact]
    public void UpgradesNeedTheGold()
    {
        Run("scene game");
        PlaceTower(3, 5);
        // Five gold is below the upgrade price of 15.
        Player.CurrentGold = 5;
        Run("click MapGen/Tile_3_5", "click Canvas/LevelUpPanel/UpgradeButton");
        Assert.Equal(1, Tile(3, 5).getTower().GetComponent<TowerAttack>().GetTowerDefinition().palier);

        // The 1.2-second hold opens the summon upgrade panel. Its upgrade must be refused as well,
        // so the summon stays Goblin and the gold stays at 5.
        Run("press Canvas/SummonButton0", "wait 1.2", "release Canvas/SummonButton0", "click Canvas/SummonUpgradePanel/UpgradeButton");
        Assert.Equal("Goblin", Get<SummonDeckButton>("Canvas/SummonButton0").summon.summonName);
        Assert.Equal(5, Player.CurrentGold);
    }

    [Fact]
    public void AShortPressSendsAMonsterAroundTheTowersToTheLastRow()
    {
        Run("scene game");
        PlaceTower(3, 2);
        Run("press Canvas/SummonButton1", "release Canvas/SummonButton1");
        // From 50, the 10-gold tower and the orc must leave 30, with income at 4.
        Assert.Equal(30, Player.CurrentGold);
        Assert.Equal(4, Player.income);

        Monster orc = Monsters.Single();
        List<Vector3> steps = new List<Vector3>();
        // Positions are sampled every 0.1 seconds until the orc is destroyed, up to 400 frames (40
        // seconds). The orc must vanish after reaching z 19 and must never come within half a unit
        // of the tower on (3, 2).
        for (int frame = 0; frame < 400 && orc; frame++)
        {
            steps.Add(orc.transform.position);
            Run("wait 0.1");
        }
        Assert.False(orc);
        Assert.Equal(19, steps.Max(p => p.z));
        Assert.DoesNotContain(steps, p => System.Math.Abs(p.x - 3) < 0.5f && System.Math.Abs(p.z - 2) < 0.5f);
    }

    [Fact]
    public void ALongPressOpensTheSummonUpgradeAndUpgradingPays()
    {
        Run("scene game", "press Canvas/SummonButton0", "wait 1.2", "release Canvas/SummonButton0");
        Assert.Empty(Monsters);
        Assert.Equal("Goblin", Label("Canvas/SummonUpgradePanel/Current/Name"));
        Assert.Equal("Goblin II", Label("Canvas/SummonUpgradePanel/Next/Name"));

        Run("click Canvas/SummonUpgradePanel/UpgradeButton");
        Assert.Equal(44, Player.CurrentGold);
        Assert.Equal("8", Label("Canvas/SummonButton0/Cost"));
        Assert.Equal("Goblin III", Label("Canvas/SummonUpgradePanel/Next/Name"));

        Run("click Canvas/SummonUpgradePanel/CloseButton");
        Assert.Null(Host.Find("Canvas/SummonUpgradePanel"));
    }

    [Fact]
    public void IncomeIsPaidEveryInterval()
    {
        // No income has arrived by 4.5 seconds. The first 2 gold arrive by 5.5 seconds, and a
        // second payment by 10.5 seconds makes 54 on the Gold label.
        Run("scene game", "wait 4.5");
        Assert.Equal(50, Player.CurrentGold);
        Run("wait 1");
        Assert.Equal(52, Player.CurrentGold);
        Run("wait 5");
        Assert.Equal("54", Label("Canvas/Gold"));
    }

    [Fact]
    public void EachRefusalOfATowerButtonShowsItsToastAndSpendsNothing()
    {
        Run("scene game", "press Canvas/SummonButton1", "release Canvas/SummonButton1");
        Player.income = 0;
        Player.CurrentGold = 1000;
        // With towers on x 0 to 5 of row 15, the map must report that (6, 15) would block the path
        // and that (0, 16) would not.
        for (int x = 0; x < 6; x++)
            PlaceTower(x, 15);
        Assert.True(Player.GetComponent<MapGenerator>().PathIsBlocked(6, 15));
        Assert.False(Player.GetComponent<MapGenerator>().PathIsBlocked(0, 16));

        Run("wait 0.8"); // The orc now stands on (3, 2).
        // Gold stays at 5 in every case, so the first four toasts show that the monster, path and
        // row checks come before the gold check.
        Player.CurrentGold = 5;
        var refusals = new (int x, int y, string toast)[]
        {
            (3, 2, "Un monstre est déjà présent sur la case"),
            (6, 15, "Vous ne pouvez pas bloquer le chemin"),
            (2, 0, "Vous ne pouvez pas poser de tours sur la premiere et la dernière ligne"),
            (2, 19, "Vous ne pouvez pas poser de tours sur la premiere et la dernière ligne"),
            (1, 8, "Vous n'avez pas assez d'argent !"),
        };
        // Each refusal must show its own toast, place no tower and leave the gold unchanged.
        foreach ((int x, int y, string toast) in refusals)
        {
            PlaceTower(x, y);
            Assert.Equal(toast, Label("Canvas/Toast/Message"));
            Assert.Null(Tile(x, y).getTower());
            Assert.Equal(5, Player.CurrentGold);
        }

        // The last toast must still be shown after 1.5 seconds and gone by 2 seconds.
        Run("wait 1.5");
        Assert.NotNull(Host.Find("Canvas/Toast/Message"));
        Run("wait 0.5");
        Assert.Null(Host.Find("Canvas/Toast/Message"));
    }
}
