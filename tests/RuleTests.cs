// The rules the jobs rest on: missions, the save and its unlocks, the shop's checks, the ad counter, the store,
// the fighters' throws by segment and the scoring of projectiles.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class RuleTests
    {
        // checkAchieve(jump, score, measp1, measp2, biusp1, biusp2, berthasp1, berthasp2, duosp1, duosp2, spinkick, coin, deflect)
        static bool Check(achievementScript a, int index, int value, bool inGame = false)
        {
            // Builds 13 counters that are all zero except the one at index, in the argument order
            // listed above, and hands them to the in-game or the game-over check. For example,
            // index 1 with value 7 passes score 7 and zero for every other counter.
            int[] v = new int[13];
            v[index] = value;
            return inGame ? a.checkAchieveIngame(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11], v[12])
                          : a.checkAchieve(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11], v[12]);
        }

        /// <summary>
        /// Each tag reads its own counter position. A mission of value 3 is reached at 3 at game
        /// over and at 4 in game, but not at 2. A value of 100 in the next position, which wraps
        /// from deflect back to jump, does not count.
        /// </summary>
        [Theory]
        [InlineData("jump", 0)] [InlineData("score", 1)] [InlineData("mea_sp1", 2)] [InlineData("mea_sp2", 3)]
        [InlineData("biu_sp1", 4)] [InlineData("biu_sp2", 5)] [InlineData("bertha_sp1", 6)] [InlineData("bertha_sp2", 7)]
        [InlineData("duo_sp1", 8)] [InlineData("duo_sp2", 9)] [InlineData("spinkick", 10)] [InlineData("coin", 11)] [InlineData("deflect", 12)]
        public void AMissionIsReachedWhenItsOwnCounterReachesItsValue(string tag, int index)
        {
            var mission = new achievementScript("1_1", "mission", tag, 3);
            Assert.True(Check(mission, index, 3));
            Assert.True(Check(mission, index, 4, true));
            Assert.False(Check(mission, index, 2));
            Assert.False(Check(mission, (index + 1) % 13, 100));
        }

        [Fact]
        public void OddAndEvenScoreMissionsAreJudgedAtGameOverOnly()
        {
            // Odd and even missions read the score counter only at game over. A score of 7 passes
            // odd and 8 passes even, while the in-game check rejects odd even at 7. A score of 0
            // does not pass even, and the none tag never passes, even at 99.
            var odd = new achievementScript("0_1", "odd", "score_odd", 1);
            var even = new achievementScript("0_1", "even", "score_even", 1);
            Assert.True(Check(odd, 1, 7));
            Assert.False(Check(odd, 1, 8));
            Assert.False(Check(odd, 1, 7, true));
            Assert.True(Check(even, 1, 8));
            Assert.False(Check(even, 1, 0));
            Assert.False(Check(new achievementScript("0_14", "none", "none", 1), 1, 99));
        }

        [Fact]
        public void SkippingAMissionMovesToTheNextOneNotYetCompleted()
        {
            using var game = new Game();
            // After 0_1 is marked completed, the search from slot 0 skips past it to index 2, and
            // SkipAchievement writes that index back into the save as 0_2.
            achievementManager missions = game.Controller.getachManager();
            missions.SaveAchievementCompleted("0_1");
            Assert.Equal(2, missions.FindNextAchievementNotCompleted(0));
            missions.SkipAchievement(0);
            Assert.Equal("0_2", SaveDataManager.data.achievementIndexList[0]);

            // Starting from 1_13, the search wraps to index 0 and the skip stores 1_0.
            SaveDataManager.data.achievementIndexList[1] = "1_13";
            Assert.Equal(0, missions.FindNextAchievementNotCompleted(1));
            missions.SkipAchievement(1);
            Assert.Equal("1_0", SaveDataManager.data.achievementIndexList[1]);

            // only the one just before the current one is left, past the end of the level
            SaveDataManager.data.achievementIndexList[2] = "2_1";
            // With 2_2 through 2_13 completed and 2_1 current, the search wraps past the end and
            // lands on index 0.
            for (int i = 2; i <= 13; i++) missions.SaveAchievementCompleted("2_" + i);
            Assert.Equal(0, missions.FindNextAchievementNotCompleted(2));
        }

        [Fact]
        public void EachRankUnlocksWhatTheLibrariesGiveAtThatRank()
        {
            // Each IncreaseRank call lifts the rank by exactly one, from 2 up to 13. TryAdd keeps
            // only the first rank at which each item appears, so the later ranks leave it
            // unchanged.
            using var game = new Game();
            SaveData d = SaveDataManager.data;
            d.powerupStateDict[PowerupType.multiplier] = PowerupState.bought;
            var unlockedAt = new Dictionary<string, int>();
            for (int rank = 2; rank <= 13; rank++)
            {
                d.IncreaseRank();
                Assert.Equal(rank, d.rank);
                foreach (PowerupType p in Enum.GetValues(typeof(PowerupType)))
                    if (d.powerupStateDict[p] == PowerupState.unlocked) unlockedAt.TryAdd(p.ToString(), rank);
                foreach (CharacterType c in new[] { CharacterType.bertha, CharacterType.cebol })
                    if (d.CheckIfCharacterUnlocked(c)) unlockedAt.TryAdd(c.ToString(), rank);
                if (d.CheckIfBackgroundUnlocked(BackgroundType.bg2)) unlockedAt.TryAdd("bg2", rank);
            }
            Assert.Equal(new Dictionary<string, int> { ["shield"] = 3, ["bertha"] = 7, ["cebol"] = 9, ["bg2"] = 11, ["revive"] = 13 }, unlockedAt);
            // A powerup that was already bought stays bought when its rank is reached; the unlock
            // does not demote it.
            Assert.Equal(PowerupState.bought, d.powerupStateDict[PowerupType.multiplier]);
        }

        [Fact]
        public void APowerupNeedsItsGemsAndABoughtOneIsSelectedByItsButton()
        {
            // The multiplier is unlocked but only 1 gem is held, so confirming the purchase opens
            // the gem shop and leaves both the gems and the unlocked state as they were.
            using var game = new Game();
            game.Saved(d =>
            {
                Game.Returning(d);
                d.coinCounter = 1;
                d.powerupStateDict[PowerupType.shield] = PowerupState.bought;
                d.powerupStateDict[PowerupType.multiplier] = PowerupState.unlocked;
            });
            game.Do("click ShopButton", "click MultiplierButton", "click BuyButton", "click PopupOkButton", "wait 1");
            Assert.Contains("button Gems100Button", game.Screen);
            Assert.Equal(1, SaveDataManager.data.coinCounter);
            Assert.Equal(PowerupState.unlocked, SaveDataManager.data.powerupStateDict[PowerupType.multiplier]);

            // Clicking the shield, already bought, selects it without a purchase: the save records
            // it, the button shows it in use and no buy button appears.
            game.Do("back", "click PopupCancelButton", "click ShieldButton");
            Assert.Equal((int)PowerupType.shield, SaveDataManager.data.selectedPowerup);
            Assert.Contains("button ShieldButton [shield_used]", game.Screen);
            Assert.DoesNotContain("BuyButton", game.Screen);
        }

        [Fact]
        public void EachPaidPackAddsItsGems()
        {
            // Gems accumulate from the fresh save's 0 across the four packs: 100, 450, 1200 and
            // 3200. Each confirmation must return Complete.
            using var game = new Game();
            game.Do("wait 0.1");
            int gems = 0;
            foreach (var (pack, amount) in new[] { ("gems100", 100), ("gems350", 350), ("gems750", 750), ("gems2000", 2000) })
            {
                Assert.Equal(PurchaseProcessingResult.Complete, UnityPurchasing.ConfirmPaymentForTest(pack));
                gems += amount;
                Assert.Equal(gems, SaveDataManager.data.coinCounter);
            }
            Assert.True(SaveDataManager.data.hasBoughtAnIAP);
        }

        /// <summary>What the left fighter throws, in order, until it has thrown as many as given.</summary>
        static string Throws(Game game, int count)
        {
            // Objects present at the start are marked seen, so only newly spawned projectiles
            // count. One left of x -200 is taken as the left fighter's and adds F when tagged
            // soft, or H otherwise. If several appear in one poll, the string can run past count.
            var seen = new HashSet<GameObject>(Host.SceneObjects);
            string thrown = "";
            game.Until(() =>
            {
                foreach (GameObject o in Host.SceneObjects.Where(o => o.GetComponent<projectileScript>() != null && seen.Add(o) && o.transform.position.x < -200))
                    thrown += o.tag == "ProjectileSoft" ? "F" : "H";
                return thrown.Length >= count;
            });
            return thrown;
        }

        [Fact]
        public void FightersThrowFruitEveryFourthTimeAtFirstAndEverySecondTimeInTheSlantedSegment()
        {
            using var game = new Game();
            game.Saved(Game.Returning);
            game.StartRound();
            // The round is played to death so the continue popup shows while the fighters keep
            // throwing. changeHadokenVars then sets segment 0, giving HHHF repeated, and segment
            // 2, giving HF repeated.
            Assert.True(game.Until(() => game.Player.isDeath()));
            // the fighters go on throwing behind the continue popup; the segment is set as the game sets it
            enemyBasic mea = game.Controller.getMea().GetComponent<enemyBasic>();
            mea.changeHadokenVars(0, 0, 0.3f, 0);
            Assert.Equal("HHHFHHHF", Throws(game, 8));
            mea.changeHadokenVars(0, 0, 0.3f, 2);
            Assert.Equal("HFHF", Throws(game, 4));
        }

        [Fact]
        public void TheSecondFinishedSpecialMoveBringsTheSlantedSegment()
        {
            using var game = new Game();
            // The save selects powerup 0 with the shield bought. Dodging for up to 60 reaches
            // segment 2, where a fruit, hard, fruit run must appear within five throws.
            game.Saved(d => { Game.Returning(d); d.powerupStateDict[PowerupType.shield] = PowerupState.bought; d.selectedPowerup = 0; });
            game.StartRound();
            Assert.True(game.Dodge(() => game.Controller.getCurrentSegment() == 2, 60));
            Assert.Contains("FHF", Throws(game, 5));
        }

        [Fact]
        public void NothingScoresDuringASuperMoveOrAfterAHit()
        {
            using var game = new Game();
            game.Saved(Game.Returning);
            game.StartRound();
            GameControllerScript gc = game.Controller;
            gc.setSupernow(true);
            // Each projectile's first x is stored. A crossing counts when a later x has the
            // opposite sign and lies more than 10 from the centre. The entry is then set to 0, so
            // that projectile is never counted again.
            var startX = new Dictionary<GameObject, float>();
            int crossed = 0;
            Assert.True(game.Dodge(() =>
            {
                foreach (GameObject o in Host.SceneObjects.Where(o => o.GetComponent<projectileScript>() != null))
                {
                    float x = o.transform.position.x;
                    if (!startX.TryAdd(o, x) && startX[o] != 0 && Math.Sign(startX[o]) != Math.Sign(x) && Math.Abs(x) > 10)
                    {
                        crossed++;
                        startX[o] = 0;
                    }
                }
                return crossed >= 2;
            }));
            // Two projectiles crossed during the super move and the score is still 0; once it is
            // switched off, scoring resumes.
            Assert.Equal(0, gc.scorenow);
            gc.setSupernow(false);
            Assert.True(game.Dodge(() => gc.scorenow >= 1));
            Assert.True(game.Until(() => game.Player.isDeath()));
            // After the player's death the score must stay frozen through the 3-second wait.
            int score = gc.scorenow;
            game.Do("wait 3");
            Assert.Equal(score, gc.scorenow);
        }
    }
}
