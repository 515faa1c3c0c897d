using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle's rules, on a grass siege reached through the Player; the field is then set in-process (no frames run).
public class BattleRulesTests
{
	static PlayerSession Siege(string _team, string _save, params string[] _commands)
	{
		Dictionary<string, string> data = new Dictionary<string, string> { { "Claer_Tutorial", "Y" }, { "MainHero", "Hero_031" },
			{ "TeamHeroList_Infinity_0", _team } };
		foreach (string hero in _team.Split(':'))
			data[hero + "_Level"] = "1";
		PlayerSession s = PlayerSession.WithSave(data, _save);
		s.Run(new[] { "wait 6", "click csLoginController.ButtonActoinLoginGuest", "wait 2", "click csLoginController.ButtonActionStart", "wait 2",
			"input csLoginController.mInputField Rules", "click csLoginController.ButtonActionInputNickname", "wait 5",
			"click csMainGameController.ButtonActionDungeon", "wait 1", "click csPopupDungeon.ButtonActionSiege", "wait 1",
			"click csPopupSiege.ButtonActionSelectField 0", "wait 1", "click csPopupHeroSelect.ButtonActionStart", "wait 5" }.Concat(_commands).ToArray());
		return s;
	}

	static List<csCharacterBase> Enemies()
	{
		return csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
	}

	static csTile Tile(int _index)
	{
		return csPlayGameController.GetInstance().mTileController.GetTile(_index);
	}

	// Stands a character on one tile (or on none, with -1), as its walk would.
	static csCharacterBase Put(csCharacterBase _character, int _index)
	{
		foreach (csTile tile in _character.mTile)
			tile.RemoveCharacter(_character);
		_character.mTile.Clear();
		if (_index >= 0)
		{
			Tile(_index).AddCharacter(_character);
			_character.mTile.Add(Tile(_index));
			_character.mTransform.position = Tile(_index).mTransform.position;
		}
		return _character;
	}

	static csCharacterBase NewMonster(int _index)
	{
		return Put(csPlayGameController.GetInstance().mStageController.SpawnMonster("Mon_1", 1), _index);
	}

	[Fact]
	public void FirstWaveSpawnsTheMonstersOfTheFieldsAppearTable()
	{
		Siege("Hero_031:Hero_001", "", "wait 8");
		// Gress_Castle_Appear, wave 1: Mon_1 x5 and Mon_2 x3, level 1.
		Assert.Equal("Mon_1 x5, Mon_2 x3", string.Join(", ", Enemies().GroupBy(_m => _m.mCharacterKey).OrderBy(_g => _g.Key).Select(_g => _g.Key + " x" + _g.Count())));
		Assert.All(Enemies(), _m => Assert.Equal(1, _m.GetLevel()));
	}

	[Fact]
	public void HeroTargetsTheNearestEnemyOnItsRowWithinReachAndHealerTheMostHurtAlly()
	{
		Siege("Hero_031:Hero_003:Hero_030", "", "wait 2", "click csTouchController.SummonHero Hero_003 14", "wait 8",
			"click csTouchController.SummonHero Hero_030 25", "wait 1");
		foreach (csCharacterBase enemy in Enemies().ToList())
			Put(enemy, -1);
		// Hero_003 (magic, AtkRange 4.5 tiles) on tile 14 = column 3 of row 1.
		csCharacterBase mage = Tile(14).mTeamCharacter, healer = Tile(25).mTeamCharacter;
		csFindTargetPattern_Tile find = mage.GetComponent<csTeamPatternControl_Default>().mAttackPattern.mFindTargetPattern;
		NewMonster(19); // row 1, 5 tiles away: beyond reach
		NewMonster(26); // row 2, 1 tile away: another row
		Assert.False(find.FindTarget());
		csCharacterBase far = NewMonster(18); // row 1, 4 tiles away
		Assert.True(find.FindTarget());
		Assert.Same(far, find.mTarget);
		csCharacterBase near = NewMonster(16); // row 1, 2 tiles away
		find.FindTarget();
		Assert.Same(near, find.mTarget);

		csFindTargetPattern_Tile heal = healer.GetComponent<csTeamPatternControl_Default>().mAttackPattern.mFindTargetPattern;
		mage.SetHpRatio(1f);
		healer.SetHpRatio(1f);
		Assert.False(heal.FindTarget());
		mage.SetHpRatio(0.7f);
		healer.SetHpRatio(0.9f);
		heal.FindTarget();
		Assert.Same(mage, heal.mTarget);
		healer.SetHpRatio(0.5f);
		heal.FindTarget();
		Assert.Same(healer, heal.mTarget);
	}

	[Fact]
	public void AttackPassiveOfHero001RaisesTheHitOfRoleAHeroesBySixPercentAtLevel2()
	{
		Siege("Hero_031:Hero_001", "Hero_001_Sk1_Level=2", "wait 2", "click csTouchController.SummonHero Hero_031 25", "wait 2",
			"click csTouchController.SummonHero Hero_001 3", "wait 2");
		foreach (csCharacterBase enemy in Enemies().ToList())
			Put(enemy, -1);
		csCharacterBase sword = Tile(25).mTeamCharacter;
		csAttackPatternBase attack = sword.GetComponent<csTeamPatternControl_Default>().mAttackPattern;
		// Hero_031 (role A): AtkDamage 30, raised in battle by its level step (8 %) to 32.4; sk_08 level 2 (Sk_Value1 6) raises
		// the attack of role A heroes by 6 %: 34.344, less Mon_1's Def 2 = 32.
		csCharacterBase monster = NewMonster(26);
		int hp = monster.GetHp();
		attack.mFindTargetPattern.FindTarget();
		attack.Attack(false);
		Assert.Equal(hp - 32, monster.GetHp());
		// Without it (its hero gone): 32.4 - 2 = 30.
		Engine.FindActive<cssk_08>().DestroySkill();
		attack.Attack(false);
		Assert.Equal(hp - 32 - 30, monster.GetHp());
	}
}
