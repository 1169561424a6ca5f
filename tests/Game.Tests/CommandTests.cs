/*
 * Checks player commands end to end. Most tests open a GameSession, start a game with "seconds 5"
 * and spawn characters at fixed x/z points. They then type taps, HUD clicks, keys, scrolls and
 * drags, and assert on the selection manager, entity components, the shared resource stock and the
 * main camera. Typed actions are usually followed by "frames 2" before anything is read. Two tests
 * change options on the title screen before starting the game on the same session.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameSession;

/// <summary>J11-J14, J16-J18: commanding units by taps and HUD buttons, the close-up view, the heal and the camera.</summary>
public class CommandTests
{
    /// <summary>
    /// Spawns at height 0 with the given x and z, so these numbers match the coordinates in typed
    /// "tap" commands such as "tap 12 -2".
    /// </summary>
    static Entity Spawn(string id, float x, float z, TeamID team)
    {
        return Context.Me.SpawnManager.SpawnCharacter(id, new Vector3(x, 0f, z), team);
    }

    static Entity Selected
    {
        get { return Context.Me.SelectionManager.SelectedEntity; }
    }

    /// <summary>
    /// Returns the first living friendly of a type, by index. It fails when there is none, so call
    /// it only after the game has spawned one.
    /// </summary>
    static Entity First(string typeId)
    {
        return Living(TeamID.Friendly, typeId)[0];
    }

    [Fact]
    public void TapsAndTheHeroAndSelectAllButtonsSelect()
    {
        using (GameSession game = new GameSession().StartNewGame(then: "seconds 5"))
        {
            Entity villager = First("charVillager");
            game.Type(Tap(villager.Position), "frames 2");

            Assert.Same(villager, Selected);
            Assert.True(IsShown("SelectedCharacter"));
            Assert.False(IsShown("SelectedUnitStanceLayout"));

            game.Type("click SelectHero", "frames 2");
            Assert.Same(Hero, Selected);

            Entity warrior1 = Spawn("charWarrior", 12f, -2f, TeamID.Friendly);
            Entity warrior2 = Spawn("charWarrior", 12f, 2f, TeamID.Friendly);
            game.Type("click SelectAll", "frames 2");
            // The order must match, because Assert.Equal compares the sequences element by
            // element. Neither the hero nor the villagers may appear in the list.
            Assert.Equal(new[] { warrior1, warrior2 }, Context.Me.SelectionManager.SecondarySelectedEntities);

            game.Type("click SelectAll", "frames 2");
            Assert.Empty(Context.Me.SelectionManager.SecondarySelectedEntities);
        }
    }

    [Fact]
    public void StanceTogglesSetTheSelectedUnitsStance()
    {
        using (GameSession game = new GameSession().StartNewGame(then: "seconds 5"))
        {
            Entity warrior = Spawn("charWarrior", 12f, -2f, TeamID.Friendly);
            game.Type("frames 2", Tap(warrior.Position), "frames 2");

            Assert.Same(warrior, Selected);
            Assert.True(IsShown("SelectedUnitStanceLayout"));
            // The starting stance is StandGround. Follow maps to FollowTeamLeader and Aggressive
            // to DefaultWander.
            Assert.Equal(StanceType.StandGround, warrior.Get<StanceComponent>().StanceType);

            game.Type("click ToggleFollow", "frames 2");
            Assert.Equal(StanceType.FollowTeamLeader, warrior.Get<StanceComponent>().StanceType);
            game.Type("click ToggleAggressive", "frames 2");
            Assert.Equal(StanceType.DefaultWander, warrior.Get<StanceComponent>().StanceType);
            // After the Aggressive click only its own toggle stays on, so the two toggles act as
            // one exclusive choice.
            Assert.True(Active("ToggleAggressive").GetComponent<Toggle>().isOn);
            Assert.False(Active("ToggleFollow").GetComponent<Toggle>().isOn);
        }
    }

    [Fact]
    public void TapsMoveAVillagerAssignItToAFarmAndSetAnAttackTarget()
    {
        using (GameSession game = new GameSession().StartNewGame(then: "seconds 5"))
        {
            // A new villager is idle; the first two work, and their work loop takes them back.
            Entity villager = Spawn("charVillager", 14f, 4f, TeamID.Friendly);
            // The villager is spawned apart from the working two, tapped, and sent to x 12, z -2.
            // After 4 seconds it must be within 0.5 of (12, 0, -2).
            game.Type("frames 2", Tap(villager.Position), "frames 2", "tap 12 -2", "seconds 4");

            Assert.Same(villager, Selected);
            Assert.True((villager.Position - new Vector3(12f, 0f, -2f)).magnitude < 0.5f);

            Entity farm = First("bldFarm");
            game.Type(Tap(villager.Position), "frames 2", Tap(farm.Position), "frames 2");
            Assert.Same(villager, farm.Get<BuildingResourceComponent>().Worker);

            Entity warrior = Spawn("charWarrior", 12f, -2f, TeamID.Friendly);
            Entity enemy = Spawn("charEnemy", 16f, -6f, TeamID.Hostile);
            game.Type("frames 2", Tap(warrior.Position), "frames 2", Tap(enemy.Position), "frames 2");

            Assert.Same(enemy, warrior.Get<TargetComponent>().ManualTarget);
            // A manual target in range keeps its place when another enemy hits the unit.
            warrior.Get<HealthComponent>().TakeDamage(1f, Spawn("charEnemy", 40f, 40f, TeamID.Hostile));
            game.Type("frames 2");
            Assert.Same(enemy, warrior.Get<TargetComponent>().Target);
            // Health is read after the target check, so a drop within the next 4 seconds shows the
            // warrior is hitting that target.
            float health = enemy.Get<HealthComponent>().CurHealth;
            game.Type("seconds 4");
            Assert.True(enemy.Get<HealthComponent>().CurHealth < health);
        }
    }

    [Fact]
    public void AHireableEnemyIsHiredForItsCostAndRefusedWithoutIt()
    {
        using (GameSession game = new GameSession().StartNewGame(then: "seconds 5"))
        {
            // The selected unit's target becoming a hireable enemy shows the hire button.
            Entity warrior = Spawn("charWarrior", 12f, -2f, TeamID.Friendly);
            game.Type("frames 2", Tap(warrior.Position), "frames 2");
            Entity pirate = Spawn("charPirate", 15f, -5f, TeamID.Hostile);
            game.Type(Tap(pirate.Position), "frames 2");

            Assert.True(IsShown("HireTargetButton"));
            Assert.Equal("capture pirate", TextOf("HireTargetButton"));
            // Records the stock levels before hiring. Hiring the pirate costs exactly 20 food and
            // 10 gold.
            int food = Stock.ResourceFood;
            int gold = Stock.ResourceGold;
            game.Type("click HireTargetButton", "frames 2");

            Assert.Equal(TeamID.Friendly, pirate.TeamId);
            Assert.Equal(food - 20, Stock.ResourceFood);
            Assert.Equal(gold - 10, Stock.ResourceGold);
            Assert.False(IsShown("HireTargetButton"));

            Stock.TryConsumingResources(Stock.ResourceGold, ResourceType.Stone);
            Entity barbarian = Spawn("charBarbarian", 16f, 2f, TeamID.Hostile2);
            game.Type(Tap(barbarian.Position), "frames 2", "click HireTargetButton", "frames 2");

            // The refused hire leaves the barbarian's team and the food stock unchanged, and the
            // hire button stays shown.
            Assert.Equal(TeamID.Hostile2, barbarian.TeamId);
            Assert.Equal(food - 20, Stock.ResourceFood);
            Assert.True(IsShown("HireTargetButton"));

            // A trigger zone takes over only its own kind of character.
            Context.Me.EventManager.SendEvent(EventId.TriggerZoneActionPerformed, "bountyHunter");
            Assert.Equal(TeamID.Hostile2, barbarian.TeamId);
        }
    }

    [Fact]
    public void TheCloseUpViewTogglesAndItsAttackButtonAttacks()
    {
        using (GameSession game = new GameSession())
        {
            // Options are set before the game starts. The steps are 30 frames for the title
            // screen, then Options, then ThirdPersonControls, then the popup's Exit. The same
            // session then starts the game.
            game.Type("frames 30", "click Options", "frames 30", "click ThirdPersonControls", "click PopupOptions/Exit");
            game.StartNewGame(then: "seconds 5");
            Entity warrior = Spawn("charWarrior", 12f, -2f, TeamID.Friendly);
            game.Type("frames 2", Tap(warrior.Position), "frames 2");
            game.Type("click PlayerViewToggle", "frames 2");

            Assert.True(Context.Me.GameplayManager.IsThirdPersonView());
            Assert.False(Camera.main.orthographic);
            Assert.True(IsShown("AttackButton"));

            Entity enemy = Spawn("charEnemy", 0f, 0f, TeamID.Hostile);
            // Places the enemy 1.5 units straight ahead of the warrior along its forward axis,
            // then lets one second pass before health is read.
            enemy.GO.transform.position = warrior.Position + warrior.GO.transform.forward * 1.5f;
            game.Type("seconds 1");
            float health = enemy.Get<HealthComponent>().CurHealth;
            float power = warrior.Get<WeaponComponent>().AttackPower;
            game.Type("click AttackButton", "frames 2");
            // Each hit takes exactly AttackPower, compared with exact float equality: one hit from
            // the button, a second from the LeftControl key.
            Assert.Equal(health - power, enemy.Get<HealthComponent>().CurHealth);
            game.Type("key LeftControl", "frames 2");
            Assert.Equal(health - 2 * power, enemy.Get<HealthComponent>().CurHealth);

            Vector3 start = warrior.Position;
            game.Type("key W");
            // A positive dot product means the warrior moved along its own facing. No frames are
            // typed after "key W".
            Assert.True(Vector3.Dot(warrior.Position - start, warrior.GO.transform.forward) > 0f);

            game.Type("click PlayerViewToggle", "frames 2");
            Assert.True(Context.Me.GameplayManager.IsTopDownView());
            Assert.True(Camera.main.orthographic);
            Assert.False(IsShown("AttackButton"));
        }
    }

    [Fact]
    public void TheCloseUpViewReturnsTheTopDownCameraWhereItWasInAModeThatStartsItAside()
    {
        using (GameSession game = new GameSession())
        {
            game.Type("frames 30", "click Options", "frames 30", "click ThirdPersonControls", "click PopupOptions/Exit");
            game.StartNewGame("VillageVsVillage", "seconds 5");
            // Makes one round trip into the close-up view and back first. The top-down position
            // recorded after it is what the second round trip must return to, within 0.01.
            game.Type("click SelectHero", "frames 2", "click PlayerViewToggle", "frames 2", "click PlayerViewToggle", "frames 2");
            Vector3 topDown = Camera.main.transform.localPosition;

            game.Type("click PlayerViewToggle", "frames 2", "click PlayerViewToggle", "frames 2");
            Assert.True(Camera.main.orthographic);
            Assert.True((Camera.main.transform.localPosition - topDown).magnitude < 0.01f, topDown + " -> " + Camera.main.transform.localPosition);
        }
    }

    [Fact]
    public void TheSpecialAttackHealsTheHeroForItsCostAndIsRefusedWithoutIt()
    {
        using (GameSession game = new GameSession().StartNewGame(then: "seconds 5"))
        {
            game.Type("click SelectHero", "frames 2");
            HealthComponent health = Hero.Get<HealthComponent>();
            // Damage with no attacker only lowers health, leaving room for the heal. The heal must
            // be exactly 3 times AttackPower and cost 10 food.
            health.TakeDamage(100f, null);
            float hurt = health.CurHealth;
            int food = Stock.ResourceFood;
            game.Type("click SpecialAttackButton", "frames 2");

            Assert.Equal(hurt + 3 * Hero.Get<WeaponComponent>().AttackPower, health.CurHealth);
            Assert.Equal(food - 10, Stock.ResourceFood);

            // Asks to consume the whole food stock, so the next click finds no food and health
            // stays where it was.
            Stock.TryConsumingResources(Stock.ResourceFood, ResourceType.Food);
            hurt = health.CurHealth;
            game.Type("click SpecialAttackButton", "frames 2");
            Assert.Equal(hurt, health.CurHealth);
        }
    }

    [Fact]
    public void ScrollZoomsTheCameraWithinItsLimitsAndDragKeepsTheFollowedView()
    {
        using (GameSession game = new GameSession().StartNewGame(then: "seconds 5"))
        {
            Camera camera = Camera.main;
            float size = camera.orthographicSize;
            game.Type("scroll 4", "frames 1");
            // Scrolling by 4 shrinks the orthographic size by 2, checked to 2 decimal places.
            Assert.Equal(size - 2f, camera.orthographicSize, 2);

            // Following the hero keeps the view between sizes 8 and 21 and the camera on the hero.
            game.Type("scroll 100", "seconds 1");
            // A scroll of 100 goes far past the limit, so after one second the size sits at the
            // lower bound, 8.
            Assert.Equal(8f, camera.orthographicSize, 1);
            Vector3 followed = camera.transform.localPosition;
            game.Type("drag 0 0 10 10", "frames 1");
            // Assert.Equal uses Vector3.Equals, which is exact per component, not the approximate
            // ==. The drag must therefore leave the followed camera exactly in place.
            Assert.Equal(followed, camera.transform.localPosition);
        }
    }
}
