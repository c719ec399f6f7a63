// One short test for each job in ../shared/JOBS.md, played through the example's scenes as a player would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class JobTests
    {
        [Fact]
        public void StartOpensTheTitleWithTheSavedChoices()
        {
            using var game = new Game();
            // Saved writes these choices and restarts, so the title below is built from the save
            // as on a later start. The music was left unmuted in the save, so its button shows
            // music_on.
            game.Saved(d => { d.muteSFX = true; d.selectedCharacterLeft = "bertha"; d.coinCounter = 7; d.SetSelectedBackground(BackgroundType.bg2); });
            string screen = game.Screen;
            Assert.Contains("button StartButton", screen);
            Assert.Contains("button SoundButton [sfx_off]", screen);
            Assert.Contains("button MusicButton [music_on]", screen);
            Assert.Contains("world  Bertha (-240, -52)", screen);
            Assert.Contains("world  Biu (240, -52)", screen);
            // Only the two selected fighters are placed on the title: the left one at x -240 and
            // the right one at 240, both at y -52, and no Mea object appears.
            Assert.DoesNotContain("world  Mea", screen);
            Assert.Contains("world  Background_bg2(Clone)", screen);
            Assert.Equal("7", Game.Find("CoinHUD").GetComponent<Text>().text);
        }

        [Fact]
        public void FirstRoundShowsTheTutorialThenTheFightersThrow()
        {
            using var game = new Game();
            // Nothing is changed in the save here, unlike the tests that call Returning, so this
            // round opens the tutorial after the 2.5 s wait.
            game.Do("click StartButton", "wait 2.5");
            Assert.Contains("image  Tutorial [tutorial_1]", game.Screen);
            game.Do("tap");
            Assert.Contains("image  Tutorial [tutorial_2]", game.Screen);
            // The last three taps turn the remaining pages, and the tutorial takes them, so the
            // player makes no jump, as the jump count of 0 checks.
            game.Do("tap", "tap", "tap");
            Assert.DoesNotContain("Tutorial", game.Screen);
            Assert.Equal(0, game.Player.getJumpCount());
            Assert.True(game.Until(() => game.Screen.Contains("Hadoken(Clone)") || game.Screen.Contains("Fruit(Clone)"), 4));

            game.LoseRound();
            // These steps lead from the lost round back to the title and into a second round,
            // which shows no tutorial.
            game.Do("wait 5", "click TakeBonusButton", "wait 3", "click MenuButton", "wait 1", "click StartButton", "wait 2.5");
            Assert.DoesNotContain("Tutorial", game.Screen);
        }

        [Fact]
        public void PassingProjectilesScoreOneAndAFinishedSpecialMoveFive()
        {
            using var game = new Game();
            game.Saved(d => { Game.Returning(d); d.powerupStateDict[PowerupType.shield] = PowerupState.bought; d.selectedPowerup = 0; });
            game.StartRound();
            GameControllerScript gc = game.Controller;
            // Dodge checks its condition before every frame, so it returns on the first frame the
            // score reaches 1.
            Assert.True(game.Dodge(() => gc.scorenow == 1));
            Assert.Contains("text   Score: 1", game.Screen);
            Assert.True(game.Dodge(() => gc.isSuperMove()));
            // before is read on the frame the special move starts and compared on the frame it
            // ends, so the move as a whole must add exactly 5 and nothing else may score during
            // it.
            int before = gc.scorenow;
            Assert.True(game.Dodge(() => !gc.isSuperMove()));
            Assert.Equal(before + 5, gc.scorenow);
            Assert.Contains("world  Nice", game.Screen);
        }

        [Fact]
        public void TapJumpsAndATapInTheAirKicksAProjectileBackForAGem()
        {
            using var game = new Game();
            game.Saved(Game.Returning);
            game.StartRound();
            game.Do("tap", "wait 0.2");
            // 0.2 s after a tap on the ground, the player must be above y -50.
            Assert.True(game.Player.transform.position.y > -50);
            Assert.Equal(1, game.Player.getJumpCount());
            // A second tap while still in the air is a spin kick, not a second jump.
            game.Do("tap");
            Assert.Equal(1, game.Player.getSpinKickCount());

            GameControllerScript gc = game.Controller;
            int gems = SaveDataManager.data.coinCounter, score = 0;
            // The condition saves the score on every frame until the deflect is counted. score
            // then holds the value from the frame before, so the deflect must add exactly one
            // point, just as it adds one gem.
            Assert.True(game.Dodge(() =>
            {
                if (game.Player.getDeflectCount() == 1) return true;
                score = gc.scorenow;
                return false;
            }));
            Assert.Equal(score + 1, gc.scorenow);
            Assert.Equal(gems + 1, SaveDataManager.data.coinCounter);
            Assert.Contains("world  Coin(Clone)", game.Screen);
        }

        /// <summary>
        /// Each row picks the two fighters and the save's mission list, given as comma-separated
        /// entries, so that the named mission is a current one. Rows that share a list check
        /// different missions of it.
        /// </summary>
        [Theory]
        [InlineData("mea", "biu", "0_0,1_0,2_0", "Dodge Mea's laser attack")]
        [InlineData("mea", "biu", "0_3,1_4,2_1", "Dodge Mea's Fireball attack")]
        [InlineData("mea", "biu", "0_3,1_4,2_1", "Dodge Biu's Triple Attack")]
        [InlineData("mea", "biu", "0_0,1_0,2_2", "Dodge Biu's Ice Attack")]
        [InlineData("bertha", "cebol", "0_0,1_7,2_1", "Dodge Bertha's Tennis Attack")]
        [InlineData("bertha", "cebol", "0_9,1_8,2_1", "Dodge Bertha's Volley Attack")]
        [InlineData("bertha", "cebol", "0_9,1_8,2_1", "Dodge Duo's Trick Shot")]
        [InlineData("bertha", "cebol", "0_8,1_9,2_1", "Dodge Duo's Reverse Shot")]
        public void EachDodgedSpecialMoveCountsForItsMission(string left, string right, string missions, string mission)
        {
            using var game = new Game();
            StartWithShield(game, left, right, missions);
            // The wait also stops on death, so a hit is reported by the next line instead of
            // waiting out the 40 s.
            Assert.True(game.Dodge(() => game.Screen.Contains("MissionNoticeText: " + mission) || game.Player.isDeath(), 40));
            Assert.False(game.Player.isDeath());
        }

        [Fact]
        public void ALaterBoomerangMoveEndsOnlyWhenAllItsBoomerangsAreBack()
        {
            using var game = new Game();
            StartWithShield(game, "mea", "biu", "0_3,1_4,2_1");
            GameControllerScript gc = game.Controller;
            bool calling = false;
            int flying = -1;
            // The lambda is true only on the first frame isCallBoomerang turns false after being
            // true, and then it counts the Boomerang objects still in the scene. calling is left
            // false afterwards, so the next end needs a new start of the move.
            Func<bool> moveEnds = () =>
            {
                bool ended = calling && !gc.isCallBoomerang();
                calling = gc.isCallBoomerang();
                if (ended) flying = Host.SceneObjects.Count(o => o.name == "Boomerang(Clone)");
                return ended;
            };
            Assert.True(game.Dodge(moveEnds));
            Assert.Equal(0, flying);
            // the next one, started at once as chooseEnemyToSpecial starts it: it throws one boomerang more
            gc.getMea().GetComponent<enemyBasic>().stop();
            gc.getBiu().GetComponent<enemyBasic>().stop();
            gc.getMea().GetComponent<enemyBScript>().InitSpecialMoveB();
            Assert.True(game.Dodge(moveEnds));
            Assert.Equal(0, flying);
        }

        [Fact]
        public void BerthasTennisBallIsSmashedOnce()
        {
            using var game = new Game();
            StartWithShield(game, "bertha", "cebol", "0_9,1_8,2_1");
            tennisScript ball = null;
            float startX = 0;
            // A TennisBall is looked up by name each frame. The first one seen fixes ball and
            // startX, and the wait ends once a ball is right of that x.
            Assert.True(game.Dodge(() =>
            {
                GameObject o = Host.SceneObjects.FirstOrDefault(g => g.name == "TennisBall(Clone)");
                if (o == null) return false;
                if (ball == null) { ball = o.GetComponent<tennisScript>(); startX = o.transform.position.x; }
                return o.transform.position.x > startX;
            }, 40));
            // After the ball has turned back, no further smashBall call may still be pending on
            // it.
            Assert.False(ball.IsInvoking("smashBall"));
        }

        /// <summary>
        /// Writes a returning player's save with the given fighters, the mission list and the
        /// shield bought and selected, then restarts on it and starts a round.
        /// </summary>
        static void StartWithShield(Game game, string left, string right, string missions)
        {
            game.Saved(d =>
            {
                Game.Returning(d);
                d.selectedCharacterLeft = left;
                d.selectedCharacterRight = right;
                d.achievementIndexList = missions.Split(',').ToList();
                d.powerupStateDict[PowerupType.shield] = PowerupState.bought;
                d.selectedPowerup = (int)PowerupType.shield;
            });
            game.StartRound();
        }

        /// <summary>
        /// Plays a returning player's round until the score is at least 2, failing after 30 s, and
        /// returns the controller for the checks after the hit.
        /// </summary>
        static GameControllerScript ScoreTwo(Game game)
        {
            game.Saved(Game.Returning);
            game.StartRound();
            Assert.True(game.Dodge(() => game.Controller.scorenow >= 2));
            return game.Controller;
        }

        [Fact]
        public void AHitOffersToContinueAndNoEndsTheGameWithItsScore()
        {
            using var game = new Game();
            GameControllerScript gc = ScoreTwo(game);
            game.LoseRound();
            int score = gc.scorenow;
            Assert.True(game.Until(() => game.Screen.Contains("text   FinalScore: " + score), 6));
            Assert.Contains("text   BestScore: " + score, game.Screen);
            Assert.Contains("image  NewBest", game.Screen);
            Assert.Contains("score " + score + " reported to YOUR_LEADERBOARD_ID_2", game.Log);
            // Restarting reads the save again, so the highScore found there proves the best score
            // was written.
            game.Restart();
            Assert.Equal(score, SaveDataManager.data.highScore);
        }

        [Fact]
        public void YesWatchesAnAdAndRevivesWithTheSameScoreAfterAFighterSwap()
        {
            using var game = new Game();
            GameControllerScript gc = ScoreTwo(game);
            // Until is used rather than LoseRound because Yes is clicked here, not No. Nothing
            // taps, so a hit comes.
            Assert.True(game.Until(() => game.Player.isDeath()));
            int score = gc.scorenow;
            Assert.True(game.Until(() => game.Screen.Contains("button YesButton"), 3));
            game.Do("click YesButton");
            Assert.Contains("rewardedVideo ad watched to the end", game.Log);
            Assert.False(game.Player.isDeath());
            // After the revive, a different pair of fighters stands within 3 s: Cebol on the right
            // or Bertha on the left.
            Assert.True(game.Until(() => game.Screen.Contains("world  Cebol (240, -52)") || game.Screen.Contains("world  Bertha (-240, -52)"), 3));
            Assert.Equal(score, gc.scorenow);
            Assert.True(game.Dodge(() => gc.scorenow > score));
        }
    }
}
