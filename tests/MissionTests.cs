/*
 * Drives the mission flow through the Game harness. In the first test a returning player's save
 * holds mission progress: one of its missions is reached during a round, the loss pays stars and
 * coins, the rank rises, and a 50-gem skip is tried with too few and then enough gems. The other
 * tests open and close the mission list, and retry a round before returning to the menu. Each test
 * creates its own Game in a using block and seeds the save with Saved before acting. It then
 * scripts clicks and waits with Do and reads the rendered Screen text and the static
 * SaveDataManager.data.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class MissionTests
    {
        [Fact]
        public void ReachedMissionsGiveStarsFiveStarsRaiseTheRankAndSkippingCostsFiftyGems()
        {
            using var game = new Game();
            // The returning save is given 20 coins, 2 stars, rank star index 2 and one current
            // mission entry for each of the three slots, so the outcome below can be counted
            // exactly.
            game.Saved(d =>
            {
                Game.Returning(d);
                d.coinCounter = 20;
                d.starCounter = 2;
                d.rankStarIndex = 2;
                d.achievementIndexList = new[] { "0_0", "1_0", "2_1" }.ToList();
            });
            game.StartRound();
            // The coin mission's notice must show while the player is kept alive, before the round
            // is lost on purpose.
            Assert.True(game.Dodge(() => game.Screen.Contains("MissionNoticeText: Get 20 coins")));
            game.LoseRound();
            // The result screen plays its steps in order, each within its own time limit: the
            // third mission is marked done, then the rank-up title, the reward of 10, and finally
            // the mission's replacement in slot 3.
            Assert.True(game.Until(() => game.Screen.Contains("image  Mission3Done [mission_done]"), 4));
            Assert.True(game.Until(() => game.Screen.Contains("text   RankUpTitle: RANK UP!"), 4));
            Assert.True(game.Until(() => game.Screen.Contains("text   RewardText: 10"), 4));
            Assert.True(game.Until(() => game.Screen.Contains("text   Mission3: Dodge Biu's Ice Attack"), 6));
            // Worked numbers: the stars earned this round, on top of the 2 saved, raise the rank
            // to 2 and reset the star count to 0; the reward of 10 brings the coins from 20 to 30.
            Assert.Equal(2, SaveDataManager.data.rank);
            Assert.Equal(0, SaveDataManager.data.starCounter);
            Assert.Equal(30, SaveDataManager.data.coinCounter);

            // A skip costs 50 but only 30 are held, so OK on the popup opens the gem shop in place
            // of the coin HUD and leaves the coins at 30.
            game.Do("wait 2", "click Mission1Skip");
            Assert.Contains("text   PopupText: Skip achievement?", game.Screen);
            Assert.Contains("text   PopupPrice: 50", game.Screen);
            game.Do("click PopupOkButton", "wait 0.1");
            Assert.DoesNotContain("CoinHUD", game.Screen);
            game.Do("wait 0.5");
            Assert.Contains("button Gems100Button", game.Screen);
            Assert.Equal(30, SaveDataManager.data.coinCounter);

            // After both popups are closed, a test payment for the 100 pack brings 30 to 130. The
            // skip then takes 50, leaving 80, and slot 1 moves on to its next mission.
            game.Do("click GemShopCloseButton", "click PopupCancelButton");
            UnityPurchasing.ConfirmPaymentForTest("gems100");
            game.Do("click Mission1Skip", "click PopupOkButton", "wait 2");
            Assert.Equal(80, SaveDataManager.data.coinCounter);
            Assert.Contains("text   Mission1: Finish with odd score", game.Screen);
        }

        [Fact]
        public void TheMissionButtonShowsTheMissionsAndBackOrCloseHidesThem()
        {
            using var game = new Game();
            game.Saved(Game.Returning);
            game.Do("click MissionButton", "wait 1");
            Assert.Contains("text   Mission1: Score 10", game.Screen);
            Assert.Contains("text   Mission3: Dodge Mea's laser attack", game.Screen);
            // The back action and the close button each hide the list; after the close button the
            // title's start button shows again.
            game.Do("back", "wait 1");
            Assert.DoesNotContain("Mission1", game.Screen);
            game.Do("click MissionButton", "wait 1", "click MissionCloseButton", "wait 1");
            Assert.DoesNotContain("Mission1", game.Screen);
            Assert.Contains("button StartButton", game.Screen);
        }

        [Fact]
        public void RetryStartsANewRoundAndTheMenuReloadsTheTitleKeepingProgress()
        {
            using var game = new Game();
            game.Saved(Game.Returning);
            game.StartRound();
            GameControllerScript gc = game.Controller;
            Assert.True(game.Dodge(() => gc.scorenow >= 1));
            // The best score is read after the first round so the retried round can only keep it
            // or raise it.
            game.EndRound();
            int best = SaveDataManager.data.highScore;
            // Retry stays in the same controller: the player is alive again and scorenow restarts
            // at 0 before scoring anew.
            game.Do("click RetryButton", "wait 0.5");
            Assert.False(game.Player.isDeath());
            Assert.Equal(0, gc.scorenow);
            Assert.True(game.Dodge(() => gc.scorenow >= 1));

            game.EndRound();
            // Going to the menu reloads the title, so a new controller replaces gc, while the save
            // keeps its play count and high score.
            game.Do("click MenuButton", "wait 1");
            Assert.NotSame(gc, game.Controller);
            Assert.Contains("button StartButton", game.Screen);
            Assert.Equal(3, SaveDataManager.data.playCounter);
            Assert.True(SaveDataManager.data.highScore >= best);
        }
    }
}
