/*
 * Simulates an opponent's taps: a bot holds one randomized delay per circle plus limits on how
 * often it may fail. Tuning values come from RemoteSettings with built-in defaults. The CreateBot
 * overloads or CreateTimes can override them with a caller's numbers. Time picks a base delay by
 * circle position and type and jitters it by a level-dependent margin. During play SetupTimer
 * fixes a start time, GetButtonTime adds each stored delay to it, and ShouldFail decides each miss
 * until maxFails is reached.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyBot {
    private int probabilityOfFail;
    private int probabilityOfFailFirst;
    private float timer;

    private int maxFails;
    private int maxFailsFirst;

    private List<float> times = new List<float>();
    
    public EnemyBot() {
    }

    private static float BaseMarginTime() {
        // Each remote getter treats zero or a negative value as unset and returns its built-in
        // default instead.
        var value = RemoteSettings.GetFloat("baseMarginTime");
        return value > 0 ? value : 0.050f;
    }

    private static float BaseMinFirstTapAny() {
        var value = RemoteSettings.GetFloat("baseMinFirstTapAny");
        return value > 0 ? value : 0.225f;
    }

    private static float BaseMinFirstTap() {
        var value = RemoteSettings.GetFloat("baseMinFirstTap");
        return value > 0 ? value : 0.525f;
    }

    private static float BaseDiffMarginMin() {
        var value = RemoteSettings.GetFloat("baseDiffMarginMin");
        return value > 0 ? value : 0.1f;
    }

    private static float BaseDiffMargin(int level) {
        var value = RemoteSettings.GetFloat("baseDiffMargin");
        if (value <= 0) value = 0.2f;

        // The width shrinks by a tenth per level and is floored at BaseDiffMarginMin: with the
        // default 0.2, level 3 gives 0.14, while level 6 gives 0.08 and is raised to 0.1.
        value -= value * (level / 10f);

        var min = BaseDiffMarginMin();
        return value < min ? min : value;
    }

    private static float BaseMinMargin(int level) {
        var value = RemoteSettings.GetFloat("baseMin");
        if (value <= 0) value = 0.0055f;

        // Level 0 returns the raw base; other levels scale it and floor it at BaseMarginTime, so
        // with defaults level 3 gives 0.0165, raised to 0.05, and level 10 gives 0.055.
        if (level == 0) {
            return value;
        }

		value *= level;
		var min = BaseMarginTime();
		return value < min ? min : value;
    }

    private static float BaseFirstTapAny() {
        var value = RemoteSettings.GetFloat("baseFirstTapAny");
        return value > 0 ? value : 0.425f;
    }

    private static float BaseFirstTap() {
        var value = RemoteSettings.GetFloat("baseFirstTap");
        return value > 0 ? value : 0.525f;
    }

    private static float BaseTap() {
        var value = RemoteSettings.GetFloat("baseTap");
        return value > 0 ? value : 0.425f;
    }

    private static float BaseRepeatTap() {
        var value = RemoteSettings.GetFloat("baseRepeatTap");
        return value > 0 ? value : 0.26f;
    }

    private static int BaseFailsTap() {
        return 3;
    }

    private static int BaseFailFirstTap() {
        return 1;
    }

    private static int AvgProbabilityOfFail() {
        return 15;
    }

    private static int AvgProbabilityOfFailFirst() {
        return 5;
    }

    public static EnemyBot ObjectBot() {
        return new EnemyBot();
    }

    public static EnemyBot CreateBot(
        double firstTap,
        double firstTapAny,
        double tap,
        double repeatTap,
        int fails,
        int failsFirstTap,
        List<CircleBoxType> circles,
        int level,
        MatchRound.Type roundType) {

        var baseFirstTap = EnemyBot.BaseFirstTap();
        var baseFirstTapAny = EnemyBot.BaseFirstTapAny();
        var baseTap = EnemyBot.BaseTap();
        var baseRepeatTap = EnemyBot.BaseRepeatTap();
        var baseFails = EnemyBot.BaseFailsTap();
        var baseFailsFirstTap = EnemyBot.BaseFailFirstTap();
        var baseProb = EnemyBot.AvgProbabilityOfFail();
        var baseProbFirst = EnemyBot.AvgProbabilityOfFailFirst();

        // A positive firstTap also brings in the caller's fail counts; the fail chance is fails
        // out of fails plus 16 taps, truncated to a percent, so 4 fails give 4/20 = 20 and 0 fails
        // give 0.
        if (firstTap > 0) {
            baseFirstTap = System.Convert.ToSingle(firstTap);
            baseFails = fails;
            baseFailsFirstTap = failsFirstTap;

            var totalTaps = baseFails + 8 + 8;
            baseProb = (int) ((float) baseFails / (float) totalTaps * 100f);          
            // The first-tap chance keeps its default of 5 unless the caller allows no first-tap
            // fails, which makes it 0.
            baseProbFirst = failsFirstTap == 0 ? 0 : baseProbFirst;
        }

        if (firstTapAny > 0) {
            baseFirstTapAny = System.Convert.ToSingle(firstTapAny);
        }

        if (tap > 0) {
            baseTap = System.Convert.ToSingle(tap);
        }

        if (repeatTap > 0) {
            baseRepeatTap = System.Convert.ToSingle(repeatTap);
        }

        var bot = new EnemyBot();
        // One delay is drawn per circle, in circle order, so times lines up with the circle
        // indices later passed to GetButtonTime.
        for (int i = 0; i < circles.Count; i++) {
            bot.times.Add(EnemyBot.Time(baseFirstTap, baseFirstTapAny, baseTap, baseRepeatTap, i, circles, level));
        }

        bot.probabilityOfFail = baseProb;
        bot.probabilityOfFailFirst = baseProbFirst;
        bot.maxFails = baseFails;
        bot.maxFailsFirst = baseFailsFirstTap;

        return bot;
    }

    public void CreateTimes(
        double firstTap,
        double firstTapAny,
        double tap,
        double repeatTap,
        int fails,
        int failsFirstTap,
        List<CircleBoxType> circles,
        int level,
        MatchRound.Type roundType) {

        var baseFirstTap = EnemyBot.BaseFirstTap();
        var baseFirstTapAny = EnemyBot.BaseFirstTapAny();
        var baseTap = EnemyBot.BaseTap();
        var baseRepeatTap = EnemyBot.BaseRepeatTap();
        var baseFails = EnemyBot.BaseFailsTap();
        var baseFailsFirstTap = EnemyBot.BaseFailFirstTap();
        var baseProb = EnemyBot.AvgProbabilityOfFail();
        var baseProbFirst = EnemyBot.AvgProbabilityOfFailFirst();

        if (firstTap > 0) {
            baseFirstTap = System.Convert.ToSingle(firstTap);
                baseFails = fails;
            baseFailsFirstTap = failsFirstTap;

            var totalTaps = baseFails + 8 + 8;
            baseProb = (int) ((float) baseFails / (float) totalTaps * 100f);
            baseProbFirst = failsFirstTap == 0 ? 0 : baseProbFirst;
        }

        if (firstTapAny > 0) {
            baseFirstTapAny = System.Convert.ToSingle(firstTapAny);
        }

        if (tap > 0) {
            baseTap = System.Convert.ToSingle(tap);
        }

        if (repeatTap > 0) {
            baseRepeatTap = System.Convert.ToSingle(repeatTap);
        }
        
        // Clearing first lets the same instance be reused for a new circle list without leftover
        // delays.
        times.Clear();
        for (int i = 0; i < circles.Count; i++) {
            times.Add(EnemyBot.Time(baseFirstTap, baseFirstTapAny, baseTap, baseRepeatTap, i, circles, level));
        }

        probabilityOfFail = baseProb;
        probabilityOfFailFirst = baseProbFirst;
        maxFails = baseFails;
        maxFailsFirst = baseFailsFirstTap;
    }

    private static float Time(float firstTap, float firstTapAny, float tap, float repeatTap, int index, List<CircleBoxType> circles, int level) {
        var result = tap;

        // The first circle uses a first-tap delay with its own floor, by default 0.225 for ANY and
        // 0.525 otherwise; later circles use repeatTap when they repeat the previous type or are
        // ANY, else tap.
        if (index == 0) {
            if (circles[index] == CircleBoxType.ANY) {
                result = firstTapAny;

                var min = EnemyBot.BaseMinFirstTapAny();
                if (result < min) result = min;
            } else {
                result = firstTap;
                
                var min = EnemyBot.BaseMinFirstTap();
                if (result < min) result = min;
            }
		} else if (circles[index - 1] == circles[index] || circles[index] == CircleBoxType.ANY) {
            result = repeatTap;
        }

        var max = EnemyBot.BaseDiffMargin(level);
        var minMargin = EnemyBot.BaseMinMargin(level);
        // The range starts minMargin below the base and spans max in total; with tap 0.425 at
        // level 3 and defaults, that is 0.375 to 0.515.
        var left = result - minMargin;
        var right = result + (max - minMargin);

        return Random.Range(left, right);
    }

    public bool ShouldFail(int totalFails) {
        // Once totalFails reaches maxFails the bot does not fail; otherwise the integer draw
        // covers 0 to 100, so a probability of 15 succeeds on 16 of 101 values.
        if (totalFails >= maxFails) return false;

        int probability = Random.Range(0, 101);
        return probability <= probabilityOfFail;
    }

    /// <summary>
    /// Returns an absolute time: the start fixed by SetupTimer plus this circle's delay.
    /// </summary>
    public float GetButtonTime(int index) {
        return timer + times[index];
    }

    public void SetupTimer(float timer) {
        // A timer of zero means unset, so only the first call after construction or ResetTimer
        // takes effect.
        if (this.timer != 0) return;
        this.timer = timer;
    }

    public void ResetTimer() {
        timer = 0f;
    }

    public static EnemyBot CreateBot(
	   float firstTap,
	   float firstTapAny,
	   float tap,
	   float repeatTap,
	   int fails,
	   int failsFirstTap,
	   int level,
	   List<CircleBoxType> circles) {
        
        var baseFirstTap = EnemyBot.BaseFirstTap();
        var baseFirstTapAny = EnemyBot.BaseFirstTapAny();
        var baseTap = EnemyBot.BaseTap();
        var baseRepeatTap = EnemyBot.BaseRepeatTap();
        var baseFails = EnemyBot.BaseFailsTap();
        var baseFailsFirstTap = EnemyBot.BaseFailFirstTap();
        var baseProb = EnemyBot.AvgProbabilityOfFail();
        var baseProbFirst = EnemyBot.AvgProbabilityOfFailFirst();

        // Same rules as the double overload, taking floats directly and level before circles.
        if (firstTap > 0) {
            baseFirstTap = firstTap;
            baseFails = fails;
            baseFailsFirstTap = failsFirstTap;

            var totalTaps = baseFails + 8 + 8;
            baseProb = (int) ((float) baseFails / (float) totalTaps * 100f);          
            baseProbFirst = failsFirstTap == 0 ? 0 : baseProbFirst;
        }

        if (firstTapAny > 0) {
            baseFirstTapAny = firstTapAny;
        }

        if (tap > 0) {
            baseTap = tap;
        }

        if (repeatTap > 0) {
            baseRepeatTap = repeatTap;
        }

        var bot = new EnemyBot();
        for (int i = 0; i < circles.Count; i++) {
            bot.times.Add(EnemyBot.Time(baseFirstTap, baseFirstTapAny, baseTap, baseRepeatTap, i, circles, level));
        }

        bot.probabilityOfFail = baseProb;
        bot.probabilityOfFailFirst = baseProbFirst;
        bot.maxFails = baseFails;
        bot.maxFailsFirst = baseFailsFirstTap;

        return bot;
    }

    public static string GenerateBotName(int length) {
        // Odd lengths round up to the next even number, since each step writes a vowel followed by
        // a consonant; length 5 gives six letters such as "abocud".
        length = length % 2 == 0 ? length : length + 1;
        var consonants = "bcdfghjklmnpqrstvwxyz";
        var vowels = "aeiou";

        char[] result = new char[length];
        for (int i = 0; i < length; i += 2) {
            result[i] = vowels[Random.Range(0, vowels.Length)];
            result[i+1] = consonants[Random.Range(0, consonants.Length)];
        }

        return new string(result);
    }
}
