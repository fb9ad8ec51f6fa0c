// Part of the example, which plays the engine's part: lays out the shop and game scenes in code the
// way their scene files would. Assets are made with CreateInstance and carry blank placeholder
// sprites; prefabs stand under the inactive "Prefabs" holder, so only the scripts' Instantiate
// calls bring them to life.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityRoyale;

/// <summary>
/// A UI object's click, pointer down and pointer up, wired to a script's method as the inspector
/// wires a Button's onClick and an EventTrigger.
/// </summary>
public class UiEvents : Component
{
    /// <summary>
    /// The component whose method Host calls, by name, through EngineLoop.Call.
    /// </summary>
    public Component target;
    /// <summary>
    /// These are method names on target. A null click makes Host's Click fall back to OnMouseDown,
    /// and a null down or up makes Pointer report that nothing is wired.
    /// </summary>
    public string click, down, up;
}

public static class Scenes
{
    /// <summary>
    /// The shop scene clears the loop, builds templates and canvas inactive, fills every reference,
    /// and only then switches the canvas on and steps a frame.
    /// </summary>
    public static void Shop()
    {
        EngineLoop.Clear();
        // The Prefabs holder is never activated, so its templates stay out of Show's output and
        // only copies made from them come alive.
        GameObject prefabs = Node("Prefabs", null, false);
        GameObject canvas = Node("Canvas", null, false);
        canvas.AddComponent<Canvas>();
        (ScriptableDeck deck, ScriptableShop shop) = Assets(null, null);

        // This one item template serves all four shop and deck lists. Its click goes to the item's
        // own ShopItemClick.
        GameObject item = Node("Item", prefabs);
        item.AddComponent<Image>().sprite = Blank("slot");
        Wire(item, item.AddComponent<ShopItemClick>(), "onClickShopItem");
        item.AddComponent<CanvasGroup>();
        Picture("Icon", item);
        Node("Label", item).AddComponent<Text>();

        // The card template reaches the info panel through InfoPanel's cardPrefab, for the panel's
        // tier grid. A click on a card calls ViewUpgradeInfos.
        GameObject card = Node("Card", prefabs);
        PanelCardContainer cardContainer = card.AddComponent<PanelCardContainer>();
        cardContainer.name = Label("Tier", card);
        cardContainer.icon = Picture("Icon", card);
        cardContainer.arrowContainer = Label("Arrow", card, "->").gameObject;
        Wire(card, cardContainer, "ViewUpgradeInfos");

        // Each stat row carries five icon sprites, and its Plus and Minus labels are wired to add
        // and minus on the row's own modifier.
        GameObject row = Node("StatRow", prefabs);
        SummonOneModifier modifier = row.AddComponent<SummonOneModifier>();
        modifier.iconGameObject = Picture("Icon", row);
        modifier.textGameObject = Label("Value", row);
        modifier.icons = new List<Sprite> { Blank("life"), Blank("speed"), Blank("cost"), Blank("upgrade-cost"), Blank("income") };
        Wire(Label("Plus", row, "+").gameObject, modifier, "add");
        Wire(Label("Minus", row, "-").gameObject, modifier, "minus");

        // The StatBlock gets the StatRow template and its own Rows node as parentContainer.
        GameObject block = Node("StatBlock", prefabs);
        SummonModifierContainer modifierContainer = block.AddComponent<SummonModifierContainer>();
        modifierContainer.modifierPrefab = row;
        modifierContainer.titleObject = Label("Title", block);
        modifierContainer.parentContainer = Node("Rows", block);

        // The shop lists read the shop asset and the deck lists read the deck, all sharing the
        // item template.
        ShopTowerDisplay shopTowers = Node("ShopTowers", canvas).AddComponent<ShopTowerDisplay>();
        shopTowers.shop = shop;
        shopTowers.towerItemPrefab = item;
        ShopSummonDisplay shopSummons = Node("ShopSummons", canvas).AddComponent<ShopSummonDisplay>();
        shopSummons.shop = shop;
        shopSummons.summonItemPrefan = item;
        // Local offsets of -300 and -900 set the summon lists below the tower lists; Show prints
        // positions only for roots, so these don't appear.
        shopSummons.transform.localPosition = new Vector3(0, -300, 0);
        DeckTowerDisplay towerDeck = Node("TowerDeck", canvas).AddComponent<DeckTowerDisplay>();
        towerDeck.deck = deck;
        towerDeck.towerItemPrefab = item;
        DeckSummonDisplay summonDeck = Node("SummonDeckViewer", canvas).AddComponent<DeckSummonDisplay>();
        summonDeck.deck = deck;
        summonDeck.summonItemPrefab = item;
        summonDeck.transform.localPosition = new Vector3(0, -900, 0);

        // The summon info panel starts inactive. Its X label calls closePanel on it.
        PanelInfo info = InfoPanel("PanelInfoSummon", canvas, card, false);
        Wire(Label("CloseButton", info.gameObject, "X").gameObject, info, "closePanel");
        GameObject steps = Node("Steps", info.gameObject);
        steps.AddComponent<ScrollRect>();
        // SummonAllSteps sits beside the ScrollRect on Steps and gets the StatBlock template.
        info.adminCaracModifier = steps.AddComponent<SummonAllSteps>();
        info.adminCaracModifier.modifierContainerPrefab = block;

        GameObject upPanel = Node("UpPanel", canvas);
        // Show reports the Animator only while it is playing something.
        upPanel.AddComponent<Animator>();
        upPanel.AddComponent<UpPanel>();

        canvas.SetActive(true);
        EngineLoop.Step();
    }

    /// <summary>
    /// The game scene builds tile, projectile, tower and monster templates first, because Assets
    /// needs the tower and monster ones. The map and canvas are then built inactive and switched on
    /// at the end.
    /// </summary>
    public static void Game()
    {
        EngineLoop.Clear();
        GameObject prefabs = Node("Prefabs", null, false);
        GameObject tile = Node("Tile", prefabs);
        tile.AddComponent<Renderer>();
        tile.AddComponent<TileClick>();
        GameObject projectile = Node("Projectile", prefabs);
        // The speed matches ProjectileMovement's own default of 10.
        projectile.AddComponent<ProjectileMovement>().speed = 10f;
        GameObject tower = Node("Tower", prefabs);
        TowerAttack attack = tower.AddComponent<TowerAttack>();
        attack.projectilePrefab = projectile;
        attack.TeamIndicator = Node("TeamIndicator", tower);
        attack.TeamIndicator.AddComponent<Renderer>();
        tower.AddComponent<TowerClick>();
        TwPalierViewer palierViewer = tower.AddComponent<TwPalierViewer>();
        palierViewer.tower = attack;
        palierViewer.textObj = Label("Palier", tower);
        GameObject monster = Node("Monster", prefabs);
        monster.AddComponent<Renderer>();
        monster.AddComponent<Monster>();
        (ScriptableDeck deck, ScriptableShop shop) = Assets(tower, monster);

        // MapGenerator and PlayerManager share one object. Seven columns by MapGenerator's 20 rows
        // gives 140 tiles, and monsters spawn in column 7 / 2 = 3 of the first row.
        GameObject mapObject = Node("MapGen", null, false);
        GameObject canvas = Node("Canvas", null, false);
        canvas.AddComponent<Canvas>();
        MapGenerator map = mapObject.AddComponent<MapGenerator>();
        map.tilePrefab = tile;
        map.columns = 7;
        PlayerManager player = mapObject.AddComponent<PlayerManager>();
        // Gold starts at 50 and gains 2 every 5 seconds, at most one payment per frame, so ten
        // seconds of stepped frames bring it to 54.
        player.CurrentGold = 50;
        player.income = 2;
        player.incomeInterval = 5f;
        player.goldText = Label("Gold", canvas);

        // Tower buttons take deckSlot 1 to 3, while summon buttons below take index 0 to 2. Both
        // face a deck of two.
        for (int slot = 1; slot <= 3; slot++)
        {
            GameObject buttonObject = Node("TowerButton" + slot, canvas);
            TowerButton button = buttonObject.AddComponent<TowerButton>();
            button.towerPrefab = tower;
            button.userDeck = deck;
            button.deckSlot = slot;
            button.iconSprite = Picture("Icon", buttonObject).gameObject;
            button.costText = Label("Cost", buttonObject);
        }

        // The level-up panel starts hidden. A click on a tower's tile with upgrades fills in the
        // price and opens it, reaching the button through map.towerButtonUpgrade.
        GameObject levelUpPanel = Node("LevelUpPanel", canvas, false);
        TowerButtonUpgrade towerButtonUpgrade = Node("UpgradeButton", levelUpPanel).AddComponent<TowerButtonUpgrade>();
        towerButtonUpgrade.parentPanelLevelUp = levelUpPanel;
        towerButtonUpgrade.goldText = Label("Price", levelUpPanel);
        map.towerButtonUpgrade = towerButtonUpgrade;

        GameObject upgradePanel = Node("SummonUpgradePanel", canvas, false);
        PannelSummonUpgrade pannelSummonUpgrade = upgradePanel.AddComponent<PannelSummonUpgrade>();
        // The two info panels are active inside a hidden parent and get no card template, so they
        // have no tier cards to build from.
        pannelSummonUpgrade.currentInfo = InfoPanel("Current", upgradePanel, null, true);
        pannelSummonUpgrade.nextInfo = InfoPanel("Next", upgradePanel, null, true);
        Wire(Label("UpgradeButton", upgradePanel, "Upgrade").gameObject, pannelSummonUpgrade, "OnClickUpgrade");
        Wire(Label("CloseButton", upgradePanel, "X").gameObject, pannelSummonUpgrade, "ClosePanel");

        for (int index = 0; index < 3; index++)
        {
            GameObject buttonObject = Node("SummonButton" + index, canvas);
            SummonDeckButton button = buttonObject.AddComponent<SummonDeckButton>();
            button.index = index;
            button.userDeck = deck;
            button.image = Picture("Icon", buttonObject);
            button.mapEnemy = map; // No opponent: summons walk the player's own map.
            button.costText = Label("Cost", buttonObject);
            button.playerManager = player;
            button.pannelSummonUpgrade = pannelSummonUpgrade;
            // Wire returns the label's object, so the same object becomes upgradeButton and a
            // click target for OnLongPress.
            button.upgradeButton = Wire(Label("Upgrade", buttonObject, "^").gameObject, button, "OnLongPress");
            // This UiEvents sets only down and up, so a click on the button object itself falls
            // back to OnMouseDown on its scripts.
            UiEvents pointer = buttonObject.AddComponent<UiEvents>();
            pointer.target = button;
            pointer.down = "PointerDown";
            pointer.up = "PointerUp";
        }

        ToastManager toastManager = Node("Toast", canvas).AddComponent<ToastManager>();
        toastManager.toastText = Label("Message", toastManager.gameObject);
        // The toast's message label starts hidden.
        toastManager.toastText.gameObject.SetActive(false);

        mapObject.SetActive(true);
        canvas.SetActive(true);
        EngineLoop.Step();
    }

    /// <summary>
    /// Three towers, the first with two further tiers and the second with a slowing spell; three
    /// summons, the first with two further tiers. The deck holds two of each, so a grey slot shows.
    /// </summary>
    static (ScriptableDeck, ScriptableShop) Assets(GameObject towerPrefab, GameObject monsterPrefab)
    {
        // Arguments run name, tier, cost, damage, range, cooldown. TileClick prices a level-up
        // from upgrades[0].cost, so an Archer costs 15 to raise. Frost and Cannon have no
        // upgrades, so their tiles open nothing.
        ScriptableTower archer = Tower("Archer", 1, 10, 2, 3f, 1f, towerPrefab);
        archer.upgrades.Add(Tower("Archer II", 2, 15, 3, 3f, 1f, towerPrefab));
        archer.upgrades.Add(Tower("Archer III", 3, 20, 5, 3.5f, 1f, towerPrefab));
        ScriptableTower frost = Tower("Frost", 1, 15, 1, 3f, 1f, towerPrefab);
        frost.spell = ScriptableObject.CreateInstance<ScriptableTowerSpell>();
        frost.spell.spellName = "Slow";
        frost.spell.duration = 2f;
        // Monster.ApplySpell sets the speed factor to 1 - 0.5 = 0.5. A Goblin at speed 2 then
        // walks 1 unit a second for 2 seconds, tinted cyan.
        frost.spell.slowRatio = 0.5f;
        frost.spell.effectColor = Color.cyan;
        ScriptableTower cannon = Tower("Cannon", 1, 20, 5, 2.5f, 2f, towerPrefab);

        // Arguments run name, tier, cost, health, income, speed. The base Goblin is a plain
        // ScriptableSummon, and only its two tiers are SummonUpgrade with an upgradeCost.
        ScriptableSummon goblin = Summon<ScriptableSummon>("Goblin", 1, 6, 6, 1, 2f, monsterPrefab);
        SummonUpgrade goblin2 = Summon<SummonUpgrade>("Goblin II", 2, 8, 9, 2, 2.2f, monsterPrefab);
        goblin2.upgradeCost = 10;
        SummonUpgrade goblin3 = Summon<SummonUpgrade>("Goblin III", 3, 10, 12, 3, 2.5f, monsterPrefab);
        goblin3.upgradeCost = 15;
        goblin.upgrades.Add(goblin2);
        goblin.upgrades.Add(goblin3);
        ScriptableSummon orc = Summon<ScriptableSummon>("Orc", 1, 10, 20, 2, 1f, monsterPrefab);
        ScriptableSummon bat = Summon<ScriptableSummon>("Bat", 1, 4, 3, 1, 3f, monsterPrefab);

        ScriptableDeck deck = ScriptableObject.CreateInstance<ScriptableDeck>();
        // The deck holds the same instances as the shop, which adds Cannon and Bat.
        deck.towers = new List<ScriptableTower> { archer, frost };
        deck.summons = new List<ScriptableSummon> { goblin, orc };
        ScriptableShop shop = ScriptableObject.CreateInstance<ScriptableShop>();
        shop.towers = new List<ScriptableTower> { archer, frost, cannon };
        shop.summons = new List<ScriptableSummon> { goblin, orc, bat };
        return (deck, shop);
    }

    static ScriptableTower Tower(string name, int palier, int cost, int damage, float range, float cooldown, GameObject prefab)
    {
        ScriptableTower tower = ScriptableObject.CreateInstance<ScriptableTower>();
        // Both the asset name and towerName are set. The three sprites are named after the tower
        // so Show can tell them apart.
        tower.name = tower.towerName = name;
        tower.palier = palier;
        tower.cost = cost;
        tower.attackDamage = damage;
        tower.attackRange = range;
        tower.attackCooldown = cooldown;
        tower.towerPrefab = prefab;
        tower.towerIcon = Blank(name + " icon");
        tower.towerPlain = Blank(name + " plain");
        tower.towerBG = Blank(name + " background");
        return tower;
    }

    /// <summary>
    /// Each summon type is created with CreateInstance&lt;T&gt;, never with new.
    /// </summary>
    static T Summon<T>(string name, int palier, int cost, int health, int income, float speed, GameObject prefab) where T : ScriptableSummon, new()
    {
        T summon = ScriptableObject.CreateInstance<T>();
        summon.name = summon.summonName = name;
        summon.palier = palier;
        summon.cost = cost;
        summon.health = health;
        summon.income = income;
        summon.speed = speed;
        summon.summonPrefab = prefab;
        summon.summonIcon = Blank(name + " icon");
        summon.summonPlain = Blank(name + " plain");
        summon.summonBackground = Blank(name + " background");
        return summon;
    }

    static PanelInfo InfoPanel(string name, GameObject parent, GameObject cardPrefab, bool active)
    {
        GameObject panel = Node(name, parent, active);
        PanelInfo info = panel.AddComponent<PanelInfo>();
        info.backgroundObject = Picture("Background", panel);
        info.iconObject = Picture("Icon", panel);
        info.nameText = Label("Name", panel);
        info.costText = Label("Cost", panel);
        info.speedText = Label("Speed", panel);
        info.damageText = Label("Damage", panel);
        // Each stat label is its own container, so hiding a container hides just that label.
        info.damageContainer = info.damageText.gameObject;
        info.rangeText = Label("Range", panel);
        info.rangeContainer = info.rangeText.gameObject;
        info.incomeText = Label("Income", panel);
        info.incomeContainer = info.incomeText.gameObject;
        info.healthText = Label("Health", panel);
        info.healthContainer = info.healthText.gameObject;
        info.upgradeContainer = Node("Tiers", panel);
        GridLayoutGroup grid = info.upgradeContainer.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(200, 250);
        grid.spacing = new Vector2(10, 0);
        // This is null for the game's two panels.
        info.upgradePrefab = cardPrefab;
        return info;
    }

    static Sprite Blank(string name)
    {
        // The sprite carries only a name, which Show prints in brackets.
        return new Sprite { name = name };
    }

    static GameObject Node(string name, GameObject parent, bool active = true)
    {
        GameObject node = new GameObject(name);
        // An inactive node makes every descendant inactive in the hierarchy. Parenting with false
        // leaves the local position at zero.
        node.SetActive(active);
        if (parent != null)
            node.transform.SetParent(parent.transform, false);
        return node;
    }

    static TextMeshProUGUI Label(string name, GameObject parent, string text = "")
    {
        TextMeshProUGUI label = Node(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent)
    {
        return Node(name, parent).AddComponent<Image>();
    }

    static GameObject Wire(GameObject button, Component target, string method)
    {
        // Each call adds a new UiEvents, and Host's GetComponent reads only one per object.
        UiEvents events = button.AddComponent<UiEvents>();
        events.target = target;
        events.click = method;
        return button;
    }
}
