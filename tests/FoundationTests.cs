/*
 * Checks the shared game clock under pause and speed, the digit grouping and big-integer division
 * helpers, and the hero and monster damage formulas.
 */
using UnityEngine;
using Valvivel;
using Xunit;
using Converter = Assets.Scripts.Lib.csStringNumberConverter;

public class FoundationTests
{
	/// <summary>
	/// One Engine.Step in unscaled time, as the asserts below expect.
	/// </summary>
	const float Frame = 1f / 30f;

	[Fact]
	public void PauseStopsGameTimeAndKeepsTheGameSpeed()
	{
		Engine.Reset();
		// Time is resumed before the try and again in finally because csTimeManager is shared, so
		// a pause or speed left by one test would carry into the next.
		csTimeManager.ContinueTime();
		try
		{
			csTimeManager.timeScale = 2f;
			Engine.Step();
			Assert.Equal(2 * Frame, csTimeManager.deltaTime, 5);

			csTimeManager.StopTime();
			csTimeManager.timeScale = 3f;
			// While stopped, scaled time is zero in both clocks, unscaled time still advances one
			// frame, and the speed set during the pause is kept for when time resumes.
			Engine.Step();
			Assert.Equal(0f, csTimeManager.deltaTime);
			Assert.Equal(0f, Time.deltaTime);
			Assert.Equal(Frame, csTimeManager.unscaledDeltaTime, 5);
			Assert.Equal(3f, csTimeManager.timeScale);

			csTimeManager.ContinueTime();
			Engine.Step();
			Assert.Equal(3 * Frame, csTimeManager.deltaTime, 5);
			Assert.Equal(3 * Frame, Time.deltaTime, 5);
		}
		finally
		{
			csTimeManager.ContinueTime();
			csTimeManager.timeScale = 1f;
		}
	}

	[Fact]
	public void DigitStringGroupsByThreeAndDivisionCutsToTheDigits()
	{
		Assert.Equal("999", Converter.CreateDigitString(999));
		Assert.Equal("1,000", Converter.CreateDigitString(1000));
		Assert.Equal("-1,234,567", Converter.CreateDigitString(new BigInteger(-1234567)));
		Assert.Equal("12,345,678,901,234,567,890", Converter.CreateDigitString(new BigInteger("12345678901234567890", 10)));

		// Division keeps two digits by cutting, not rounding, so 2/3 gives 0.66. The last pair is
		// beyond 64 bits and still gives 0.25.
		Assert.Equal(0.33f, Converter.GetDevideBigInteger(new BigInteger(1), new BigInteger(3), 2));
		Assert.Equal(0.66f, Converter.GetDevideBigInteger(new BigInteger(2), new BigInteger(3), 2));
		Assert.Equal(1.5f, Converter.GetDevideBigInteger(new BigInteger(3), new BigInteger(2), 2));
		Assert.Equal(0.25f, Converter.GetDevideBigInteger(new BigInteger("10000000000000000000", 10), new BigInteger("40000000000000000000", 10), 2));
	}

	[Fact]
	public void HeroDamageAddsBonusCritsThenSubtractsDefenceAndResists()
	{
		// 100 +20 % = 120; critical 150 % = 180; -30 def = 150; resist 40 % half pierced = 20 % off -> 120;
		// field resist 10 % -> 108.
		Assert.Equal(108, csMathManager.GetHeroDamage(true, 100f, 30f, 40f, 10f, 50f, 0f, 150f, 20f));
		// no critical: 120 - 30 = 90 -> 72 -> 64.8, whole points only.
		Assert.Equal(64, csMathManager.GetHeroDamage(false, 100f, 30f, 40f, 10f, 50f, 0f, 150f, 20f));
		// the field's own pierce lifts its resist: 90 -> 72 (resist) -> 72 (field resist fully pierced).
		Assert.Equal(72, csMathManager.GetHeroDamage(false, 100f, 30f, 40f, 10f, 50f, 100f, 150f, 20f));
		// a defence above the damage still leaves a hit of 1.
		Assert.Equal(1, csMathManager.GetHeroDamage(false, 10f, 50f, 0f, 0f, 0f, 0f, 150f, 0f));
		// For monsters the critical comes first: 100 x 150 % = 150, then minus defence 20 gives
		// 130.
		Assert.Equal(130, csMathManager.GetMonsterDamage(true, 100f, 20f, 150f));
	}
}
