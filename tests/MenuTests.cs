/*
 * Tests of the title's menus and of what lasts from one start to the next. Each drives a Game
 * through text commands (click, tap, back, wait) and reads the listed screen, the save data and
 * the printed log. The log lines for ads, analytics, sign-in, sharing and the browser are how
 * these tests see those effects. Several tests restart the program with Restart or Saved to show
 * that a choice or a reward was kept in the save folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void TheDailyBonusIsGivenOnceADay()
        {
            using var game = new Game();
            // A play count of 1 with no bonus date saved is a returning player who has not yet
            // taken today's bonus, so the title offers 10 gems.
            game.Saved(d => d.playCounter = 1);
            Assert.Contains("text   DailyBonusGems: 10", game.Screen);
            game.Do("click TakeBonusButton", "wait 0.6");
            Assert.Contains("text   RewardText: 10", game.Screen);
            Assert.Equal(10, SaveDataManager.data.coinCounter);
            Assert.Contains("[analytics] dailyReward gem=10", game.Log);
            game.Restart();
            // Taking the bonus is saved, so the next start offers none.
            Assert.DoesNotContain("DailyBonus", game.Screen);
        }

        [Fact]
        public void TheDailyBonusIsDoubledByWatchingAnAd()
        {
            using var game = new Game();
            game.Saved(d => d.playCounter = 1);
            game.Do("click DoubleBonusButton");
            Assert.Contains("[ads] rewardedVideo ad watched to the end", game.Log);
            // Watching the ad doubles the bonus to 20 gems without a click on TakeBonusButton.
            Assert.Equal(20, SaveDataManager.data.coinCounter);
        }

        [Fact]
        public void MutedMusicAndSoundStayMutedOnTheNextStart()
        {
            using var game = new Game();
            game.Do("click SoundButton", "click MusicButton");
            Assert.Contains("button SoundButton [sfx_off]", game.Screen);
            Assert.Contains("button MusicButton [music_off]", game.Screen);
            game.Restart();
            Assert.Contains("button SoundButton [sfx_off]", game.Screen);
            Assert.Contains("button MusicButton [music_off]", game.Screen);
            // After the restart, the second AudioSource on GameController has volume 0, so the
            // saved mute reaches the sound itself and not only the button image.
            Assert.Equal(0, Game.Find("GameController").GetComponents<AudioSource>()[1].volume);
        }

        [Fact]
        public void CreditsOpenAndCloseWithATapOrBack()
        {
            using var game = new Game();
            // Each 1 s wait lets the credits panel open or close before the screen is read.
            game.Do("click CreditsButton", "wait 1");
            Assert.Contains("CreditsText", game.Screen);
            game.Do("tap", "wait 1");
            Assert.DoesNotContain("CreditsText", game.Screen);
            game.Do("click CreditsButton", "wait 1", "back", "wait 1");
            Assert.DoesNotContain("CreditsText", game.Screen);
        }

        [Fact]
        public void ThePlayerSignsInHisScoreIsReportedAndTheBoardsShowIt()
        {
            using var game = new Game();
            game.Saved(Game.Returning);
            Assert.Contains("[play games] signed in as LocalPlayer", game.Log);
            game.StartRound();
            Assert.True(game.Dodge(() => game.Controller.scorenow >= 1));
            game.EndRound();
            // The boards open from the title after the round. The log must show both leaderboards
            // with the saved best score and no achievement.
            game.Do("click MenuButton", "wait 1", "click LeaderboardButton", "click AchievementsButton");
            Assert.Contains("[play games] leaderboards: YOUR_LEADERBOARD_ID_1 best " + SaveDataManager.data.highScore + ", YOUR_LEADERBOARD_ID_2 best " + SaveDataManager.data.highScore, game.Log);
            Assert.Contains("[play games] achievements: none unlocked", game.Log);
        }

        [Fact]
        public void ShareCapturesTheScreenForTheShareSheetAndTheSharePageSlidesInAndOut()
        {
            using var game = new Game();
            game.Saved(Game.Returning);
            game.StartRound();
            game.EndRound();
            game.Do("click ShareButton");
            string shot = Path.Combine(game.SaveDir, "screenshot.png");
            Assert.Contains("[share sheet] \"https://twitter.com/\" with " + shot, game.Log);
            // The capture must exist and begin with these four bytes, so an empty file or another
            // kind of file fails.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(shot).Take(4));

            game.Do("click SharePageButton", "wait 0.5", "click SharePageShareButton", "click SharePageCloseButton", "wait 0.5");
            // Split gives one more piece than there are markers: the two share-sheet lines, from
            // ShareButton and SharePageShareButton, make three pieces.
            Assert.Equal(2, game.Log.Split("[share sheet]").Length - 1);
            Assert.DoesNotContain("SharePageText", game.Screen);

            game.Do("click ScreenshotButton");
            // screenshot.png does not match 20*.png, so Single counts only the file that
            // ScreenshotButton wrote.
            Assert.Single(Directory.GetFiles(game.SaveDir, "20*.png"));
            game.Do("click TwitterButton");
            // The round ended without a point, so the tweet carries a highscore of 0.
            Assert.Contains("[browser] opens http://twitter.com/intent/tweet?text=My Frontgate Fighters highscore is 0", game.Log);
        }

        [Fact]
        public void TheAdButtonShowsAnInterstitialEveryFourToSixPresses()
        {
            using var game = new Game();
            game.Saved(Game.Returning);
            game.StartRound();
            game.EndRound();
            int presses = 0;
            // The loop counts clicks up to and including the one after which an interstitial is
            // logged. That count must be 4, 5 or 6.
            while (!game.Log.Contains("interstitial ad shown"))
            {
                game.Do("click AdButton");
                presses++;
            }
            Assert.InRange(presses, 4, 6);
        }

        [Fact]
        public void BackClosesTheTopmostPanel()
        {
            using var game = new Game();
            game.Saved(Game.Returning);
            // Each back closes only the panel on top: first the gems panel over the shop, then the
            // shield popup. The shop stays open until the last back.
            game.Do("click ShopButton", "click ShopGemsPlus", "back");
            Assert.DoesNotContain("Gems100Button", game.Screen);
            game.Do("click ShieldButton", "back");
            Assert.DoesNotContain("PopupCancelButton", game.Screen);
            Assert.Contains("ShopCloseButton", game.Screen);
            game.Do("back");
            Assert.DoesNotContain("ShopCloseButton", game.Screen);
        }

        [Fact]
        public void ProgressIsFoundAgainOnTheNextStart()
        {
            using var game = new Game();
            game.Saved(d => { d.coinCounter = 20; d.starCounter = 4; d.rankStarIndex = 4; d.achievementIndexList = new[] { "0_0", "1_0", "2_1" }.ToList(); });
            game.StartRound();
            Assert.True(game.Dodge(() => game.Controller.scorenow >= 1));
            game.LoseRound();
            Assert.True(game.Until(() => game.Screen.Contains("text   Mission3: Dodge Biu's Ice Attack"), 12));
            // The values compared below are those in memory after the round. Host.Quit before
            // Restart is what must have written them, and NotSame shows the save was read back
            // into a new object.
            SaveData before = SaveDataManager.data;
            Host.Quit();
            game.Restart();
            SaveData after = SaveDataManager.data;
            Assert.NotSame(before, after);
            foreach (var field in typeof(SaveData).GetFields().Where(f => !f.FieldType.IsGenericType))
                Assert.Equal(field.GetValue(before), field.GetValue(after));
            Assert.Equal(before.achievementIndexList, after.achievementIndexList);
            Assert.Equal(before.powerupStateDict, after.powerupStateDict);
            Assert.Equal(before.unlockedCharacterList, after.unlockedCharacterList);
            Assert.Equal(2, after.rank);
            Assert.Equal(1, after.playCounter);
        }
    }
}
