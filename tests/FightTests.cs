/*
 * Plays whole fights through the real boot, menu and level scenes and checks the results. Each
 * test opens a level with GameTest.Level, so the fight has already started unless it is told
 * otherwise. It then feeds input as swipes from screen centre, strokes drawn on GestureArea,
 * button clicks, SendMessage calls standing in for animation events, and weapon trigger contacts.
 * Time moves on through Host.Run. Outcomes are read from Animator bools, fighter status, UI images
 * and texts, PlayerPrefs and the active scene name.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Tests run one at a time, and each starts with its own cleared preferences, so values set here do
/// not leak into the next test.
/// </summary>
public class FightTests : GameTest
{
    [Fact]
    public void FightersAreSetUpFromTheLevelAndWaitForTheStart()
    {
        PlayerCombatBehaviour player = Level(2, false);
        AICombatBehaviour enemy = Enemy;
        // Level 2 gives the player 56 hp, full at the start, and 100 stamina; its enemy has 80 hp
        // and the AI figures asserted below.
        Assert.Equal(56, player.status.maxHp);
        Assert.Equal(56, player.status.GetHp());
        Assert.Equal(100, player.status.maxStamina);
        Assert.Equal(80, enemy.status.GetHp());
        Assert.Equal(20, enemy.avoidAttackChance);
        Assert.Equal(40, enemy.attackChance);
        Assert.Equal(2, enemy.attackDelay);
        Assert.Equal(0.5f, enemy.attackThreshold);
        // Both sides get a cloned Sword parented to their weaponSlot, with attack 10, on separate
        // weapon layers.
        foreach (CombatBehaviour fighter in new CombatBehaviour[] { player, enemy })
        {
            Assert.Equal("Sword(Clone)", fighter.weapon.name);
            Assert.Same(fighter.weaponSlot, fighter.weapon.transform.parent);
            Assert.Equal(10, fighter.weapon.WeaponAttack);
        }
        Assert.Equal(LayerMask.NameToLayer("PlayerWeapon"), player.weapon.gameObject.layer);
        Assert.Equal(LayerMask.NameToLayer("EnemyWeapon"), enemy.weapon.gameObject.layer);
        // With attack chance forced to 100 and 3 s run before Fight is clicked, there is no Attack
        // trigger and spell points stay 0, so nothing moves until the fight starts.
        enemy.attackChance = 100;
        Host.Run(3);
        Assert.False(Trigger(enemy, "Attack"));
        Assert.Equal(0, player.status.currentSpellPoints);
        Click("Fight");
        Assert.True(player.started && enemy.started);
    }

    [Fact]
    public void SwipesRollAndAttackForStamina()
    {
        PlayerCombatBehaviour player = Level(1);
        // Swipes start at (640,360): a mostly sideways drag rolls left or right, a downward one
        // rolls back, and an upward one attacks.
        Swipe(-200, 50);
        Assert.True(Trigger(player, "Roll_L"));
        Swipe(200, 0);
        Assert.True(Trigger(player, "Roll_R"));
        Swipe(0, -200);
        Assert.True(Trigger(player, "Roll_B"));
        // Three rolls take stamina from 100 to 55, 15 each; the upward swipe then costs 20,
        // leaving 35.
        Assert.Equal(55, Stamina(player));
        Swipe(30, 200);
        Assert.True(Trigger(player, "Attack"));
        Assert.Equal(35, Stamina(player));
        // With the enemy moved to the origin, the Attack button sets CloseAttack.
        Enemy.transform.position = new Vector3(0, 0, 0);
        Click("Attack");
        Assert.True(Trigger(player, "CloseAttack"));
    }

    [Fact]
    public void SwipesAreIgnoredWhenThePlayerCannotAct()
    {
        PlayerCombatBehaviour player = Level(1, false);
        // Each call swipes up and expects no Attack trigger; it runs once under each blocking
        // state in turn.
        Action ignored = () =>
        {
            Swipe(0, 200);
            Assert.False(Trigger(player, "Attack"));
        };
        // Before Fight is clicked.
        ignored();
        Click("Fight");
        // Between the attack start and attack end events.
        player.OnAttackStart();
        ignored();
        player.OnAttackEnd();
        DragDetector detector = Find<DragDetector>();
        // While a drag is in progress on the DragDetector.
        detector.OnBeginDrag(new PointerEventData(null));
        ignored();
        detector.OnEndDrag(new PointerEventData(null));
        // While time is stopped.
        Time.timeScale = 0;
        ignored();
        Time.timeScale = 1;
        // While the enemy is dead.
        Enemy.dead = true;
        ignored();
        Enemy.dead = false;
        // None of the ignored swipes spent any stamina.
        Assert.Equal(100, Stamina(player));
        // The private field is set through Scenes.Set; 10 is below both the roll cost of 15 and
        // the attack cost of 20, so neither move happens and nothing is spent.
        Scenes.Set(player.status, "currentStamina", 10f);
        ignored();
        Swipe(-200, 0);
        Assert.False(Trigger(player, "Roll_L"));
        Assert.Equal(10, Stamina(player));
    }

    [Fact]
    public void DrawnSpellCastsAndDamagesAfterItsDelays()
    {
        PlayerCombatBehaviour player = Level(1);
        player.status.currentSpellPoints = 100;
        // V is a five-point zigzag; with a full bar it sets DoMagic and Fire, costs 10 stamina and
        // empties all 100 spell points.
        Draw(V);
        Assert.True(Trigger(player, "DoMagic"));
        Assert.True(Trigger(player, "Fire"));
        Assert.Equal(90, Stamina(player));
        Assert.Equal(0, player.status.currentSpellPoints);
        // CastSpell stands in for the animation event. The effect appears between 0.25 and 0.35 s
        // later, yet the enemy's 60 hp is untouched until a further 0.5 s, which takes 6 to 28.
        player.gameObject.SendMessage("CastSpell");
        Host.Run(0.25f);
        Assert.Null(GameObject.Find("FireEffect(Clone)"));
        Host.Run(0.1f);
        Assert.NotNull(GameObject.Find("FireEffect(Clone)"));
        Assert.Equal(60, Enemy.status.GetHp());
        Host.Run(0.5f);
        Assert.InRange(60 - Enemy.status.GetHp(), 6, 28);
    }

    [Fact]
    public void SpellNeedsAFullBarAMatchingStrokeAndNoHit()
    {
        PlayerCombatBehaviour player = Level(1);
        // A half bar is not enough.
        player.status.currentSpellPoints = 50;
        Draw(V);
        Assert.False(Trigger(player, "DoMagic"));
        player.status.currentSpellPoints = 100;
        // A straight horizontal stroke does not match, and the failed attempt keeps all 100
        // points.
        Draw(new Vector2(100, 300), new Vector2(600, 300));
        Assert.False(Trigger(player, "DoMagic"));
        Assert.Equal(100, player.status.currentSpellPoints);
        Draw(V);
        // Being hit after CastSpell cancels the cast: a full second later no effect exists and the
        // enemy still has 60 hp.
        player.gameObject.SendMessage("CastSpell");
        player.beingDamaged = true;
        Host.Run(1);
        Assert.Null(GameObject.Find("FireEffect(Clone)"));
        Assert.Equal(60, Enemy.status.GetHp());
    }

    [Fact]
    public void WeaponContactHitsOncePerSwingWithARisingNumber()
    {
        PlayerCombatBehaviour player = Level(3);
        AICombatBehaviour enemy = Enemy;
        // Before ActiveDamageTrigger, weapon contact does no damage; neither does the weapon
        // touching its own wielder.
        Contact(player);
        Assert.Equal(100, enemy.status.GetHp());
        player.gameObject.SendMessage("ActiveDamageTrigger");
        player.weapon.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.Equal(100, enemy.status.GetHp());
        // Two contacts in one swing count once, for 10 to 17 damage against level 3's 100 hp
        // enemy, and the hp bar's fill becomes hp / 100.
        Contact(player);
        Contact(player);
        int dealt = 100 - enemy.status.GetHp();
        Assert.InRange(dealt, 10, 17);
        Assert.Equal(enemy.status.GetHp() / 100f, enemy.GetComponentInChildren<InGameUI>().hp.fillAmount);
        DamageTextBehaviour text = Find<DamageTextBehaviour>();
        // After one frame the floating text shows the amount dealt; it rises and fades over half a
        // second and is gone within 1.5 s.
        Host.Frame();
        Assert.Equal(dealt.ToString(), text.GetComponent<TextMesh>().text);
        float y = text.transform.position.y;
        Host.Run(0.5f);
        Assert.True(text.transform.position.y > y);
        Assert.True(text.GetComponent<TextMesh>().color.a < 1);
        Host.Run(1);
        Assert.Null(Find<DamageTextBehaviour>());

        // The enemy's swing takes 10 to 16 from the player's 70 hp, marks the player as being
        // damaged and sets Damage.
        enemy.gameObject.SendMessage("ActiveDamageTrigger");
        Contact(enemy);
        Assert.InRange(70 - player.status.GetHp(), 10, 16);
        Assert.True(player.beingDamaged);
        Assert.True(Trigger(player, "Damage"));
    }

    [Fact]
    public void EnemyAttacksAndDodgesInReachAndThePlayerGetsSlowMotion()
    {
        PlayerCombatBehaviour player = Level(1);
        AICombatBehaviour enemy = Enemy;
        enemy.attackChance = 100;
        enemy.avoidAttackChance = 100;
        // At z -3.5 the player is out of reach: after 1.5 s the enemy has neither attacked nor
        // answered the Roll_R message. At -1.5 it attacks within 0.6 s and answers that message
        // with Roll_R.
        player.transform.position = new Vector3(0, 0, -3.5f);
        Host.Run(1.5f);
        player.gameObject.SendMessage("letEnemyTryAvoidAttack", "Roll_R");
        Assert.False(Trigger(enemy, "Attack") || Trigger(enemy, "Roll_R"));
        player.transform.position = new Vector3(0, 0, -1.5f);
        Host.Run(0.6f);
        Assert.True(Trigger(enemy, "Attack"));
        player.gameObject.SendMessage("letEnemyTryAvoidAttack", "Roll_R");
        Assert.True(Trigger(enemy, "Roll_R"));

        // Sent to the enemy, the message brings slow motion at 0.2; it still holds after 1.4 s of
        // Host.Run and has ended by 1.6 s.
        enemy.gameObject.SendMessage("letEnemyTryAvoidAttack");
        Assert.Equal(0.2f, Time.timeScale);
        Host.Run(1.4f);
        Assert.Equal(0.2f, Time.timeScale);
        Host.Run(0.2f);
        Assert.Equal(1, Time.timeScale);
        // After a second call followed by a swipe, time runs at normal speed.
        enemy.gameObject.SendMessage("letEnemyTryAvoidAttack");
        Swipe(-200, 0);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void StaminaAndSpellPointsRefillAndTheBarsFollow()
    {
        PlayerCombatBehaviour player = Level(1);
        InGameUI ui = player.GetComponentInChildren<InGameUI>();
        // From 50 stamina, one second refills about 10 (bar near 0.6) and gives about 20 spell
        // points from 0. The spell icons keep cannotSpell until the bar is full, which six seconds
        // reach.
        Scenes.Set(player.status, "currentStamina", 50f);
        Enemy.GetComponentInChildren<InGameUI>().spellR = null;
        Host.Run(1);
        Assert.InRange(Stamina(player), 59.5f, 60.5f);
        Assert.InRange(ui.stamina.fillAmount, 0.58f, 0.61f);
        Assert.InRange(player.status.currentSpellPoints, 19.5f, 20.5f);
        Assert.Equal(ui.cannotSpell, ui.spellL.color);
        Host.Run(5);
        Assert.Equal(100, Stamina(player));
        Assert.Equal(100, player.status.currentSpellPoints);
        Assert.Equal(ui.canSpell, ui.spellL.color);
        Assert.Equal(ui.canSpell, ui.spellR.color);
    }

    [Fact]
    public void FightersTurnToTheirTargetAndTheCameraFollows()
    {
        PlayerCombatBehaviour player = Level(1);
        // With the enemy at x 4, the player turns to face +x, sets Move, and passes a Distance of
        // 4 to the Animator.
        Enemy.transform.position = new Vector3(4, 0, -1.5f);
        Host.Run(1);
        Assert.Equal(1, player.transform.forward.x, 2);
        Assert.True(player.GetComponent<Animator>().GetBool("Move"));
        Assert.Equal(4, player.GetComponent<Animator>().GetFloat("Distance"), 3);
        // While the damage trigger is active, the player keeps facing +x even though the enemy
        // moves. After the reset, rotation stays locked for between 0.7 and 0.8 s.
        player.ActiveDamageTrigger();
        Enemy.transform.position = new Vector3(0, 0, 1.5f);
        Host.Run(0.5f);
        Assert.Equal(1, player.transform.forward.x, 2);
        player.ResetDamageTrigger();
        Host.Run(0.7f);
        Assert.False(player.player.canRotate);
        Host.Run(0.1f);
        Assert.True(player.player.canRotate);
        Host.Run(1);
        // The camera ends at cameraPosition, looking along the direction to cameraLookTarget.
        Transform camera = Find<MyCameraController>().transform;
        Assert.Equal(0, Vector3.Distance(camera.position, player.cameraPosition.position), 2);
        Vector3 look = player.cameraLookTarget.position - camera.position;
        Assert.Equal(0, Vector3.Distance(camera.forward, look * (1 / look.magnitude)), 3);
    }

    [Fact]
    public void WinningPaysGoldStarsAndABonusOnceThenGoesOn()
    {
        PlayerCombatBehaviour player = Level(2);
        Host.Run(8);
        // The player loses 14 of 56 hp before the enemy is killed.
        player.status.TakeDamage(14);
        Enemy.status.TakeDamage(1000);
        Assert.True(Enemy.dead);
        Assert.False(Enemy.GetComponent<Animator>().GetBool("Alive"));
        // The end screen appears between 0.55 and 0.65 s after the death.
        Host.Run(0.55f);
        Assert.Null(Find<EndLevelUI>());
        Host.Run(0.1f);
        EndLevelUI ui = Find<EndLevelUI>();
        Assert.True(ui.didPlayerWin);
        // This win pays 66 gold and shows stars[1]; level 2's entry W0L1 is saved as 2, and W0L2
        // is created at 0, which opens level 3.
        Assert.Equal("66", ui.gold.text);
        Assert.Same(ui.stars[1], ui.star.sprite);
        Assert.Equal(2, PlayerPrefs.GetInt("W0L1"));
        Assert.Equal(0, PlayerPrefs.GetInt("W0L2", -1));
        Assert.Equal(66, GameController.instance.player.gold);
        // bonusValueText has one leading character before the number. The bonus of 20 to 32 is
        // paid once, even though Bonus runs twice, once by click and once by direct call.
        int bonus = int.Parse(ui.bonusValueText.text.Substring(1));
        Assert.InRange(bonus, 20, 32);
        Click("Bonus");
        ui.Bonus();
        Assert.Equal(66 + bonus, GameController.instance.player.gold);
        // Next loads Level3, whose zero-based index is 2 and whose enemy has 100 hp.
        Click("NextMap");
        Assert.Equal("Level3", Scene);
        Assert.Equal(2, GameController.instance.database.currentLevel);
        Assert.Equal(100, GameController.instance.enemy.hp);
    }

    [Fact]
    public void LosingOffersRestartAndMenu()
    {
        PlayerCombatBehaviour player = Level(1);
        Host.Run(8);
        // The player's death brings up CanvasLoser within 0.7 s.
        player.status.TakeDamage(1000);
        Host.Run(0.7f);
        Assert.False(Find<EndLevelUI>().didPlayerWin);
        Assert.NotNull(GameObject.Find("CanvasLoser(Clone)"));
        // Restart reloads the same scene with a live player and no end screen; a second loss then
        // lets Menu return to MainMenu.
        Click("Restart");
        Assert.Equal("Level1", Scene);
        Assert.Null(Find<EndLevelUI>());
        Assert.False(Find<PlayerCombatBehaviour>().dead);
        Find<PlayerCombatBehaviour>().status.TakeDamage(1000);
        Host.Run(0.7f);
        Click("Menu");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void ScoreNeverFallsAndTheLastLevelLeadsToTheMenu()
    {
        // Level 3 is already saved as 3. A win after losing 40 of 70 hp pays 60 and shows
        // stars[0], yet the saved 3 stays.
        PlayerPrefs.SetInt("W0L2", 3);
        PlayerCombatBehaviour player = Level(3);
        // With AdControl destroyed, the bonus button stays hidden.
        UnityEngine.Object.Destroy(Find<AdControl>());
        Host.Run(8);
        player.status.TakeDamage(40);
        Enemy.status.TakeDamage(1000);
        Host.Run(0.7f);
        Assert.Equal(60, GameController.instance.player.gold);
        Assert.False(Find<EndLevelUI>().bonusButton.activeSelf);
        Assert.Same(Find<EndLevelUI>().stars[0], Find<EndLevelUI>().star.sprite);
        Assert.Equal(3, PlayerPrefs.GetInt("W0L2"));
        // Next after level 3 goes back to MainMenu.
        Click("NextMap");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void PauseStopsBothFightersUntilResumed()
    {
        PlayerCombatBehaviour player = Level(1);
        Host.Run(8);
        // Pause opens the Pause prefab and stops both fighters. Resume restarts them, removes the
        // panel and leaves the enemy 0.25 to 0.3 s before it may attack.
        Click("PauseButton");
        Assert.NotNull(GameObject.Find("Pause(Clone)"));
        Assert.False(player.started || Enemy.started);
        Click("Resume");
        Assert.True(player.started && Enemy.started);
        Assert.InRange(Enemy.TimeCanAttack - Time.time, 0.25f, 0.3f);
        Assert.Null(GameObject.Find("Pause(Clone)"));
        // Restart and Menu from the pause panel both put a slowed timeScale back to 1, and Restart
        // gives a new player.
        Time.timeScale = 0.2f;
        Click("PauseButton");
        Click("Restart");
        Assert.Equal(1, Time.timeScale);
        Assert.NotSame(player, Find<PlayerCombatBehaviour>());
        Time.timeScale = 0.2f;
        Click("PauseButton");
        Click("Menu");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("MainMenu", Scene);
    }
}
