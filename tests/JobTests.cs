// One short test for each job in ../shared/JOBS.md, played through the example's scenes as a player would.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class JobTests
    {
        static void StartRound(Game game)
        {
            game.Do("click StartButton", "wait 2.5");
            if (game.Screen.Contains("[tutorial_1]")) game.Do("tap", "tap", "tap", "tap");
        }

        [Fact]
        public void StartOpensTheTitleWithTheSavedChoices()
        {
            using var game = new Game();
            SaveDataManager.data.muteSFX = true;
            SaveDataManager.data.selectedCharacterLeft = "bertha";
            SaveDataManager.data.coinCounter = 7;
            SaveDataManager.Save();
            game.Restart();
            string screen = game.Screen;
            Assert.Contains("button StartButton", screen);
            Assert.Contains("button SoundButton [sfx_off]", screen);
            Assert.Contains("button MusicButton [music_on]", screen);
            Assert.Contains("world  Bertha (-240, -52)", screen);
            Assert.DoesNotContain("world  Mea", screen);
            Assert.Contains("world  Background_bg1(Clone)", screen);
            Assert.Equal("7", Game.Find("CoinHUD").GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void FirstRoundShowsTheTutorialThenTheFightersThrow()
        {
            using var game = new Game();
            game.Do("click StartButton", "wait 2.5");
            Assert.Contains("image  Tutorial [tutorial_1]", game.Screen);
            game.Do("tap");
            Assert.Contains("image  Tutorial [tutorial_2]", game.Screen);
            game.Do("tap", "tap", "tap");
            Assert.DoesNotContain("Tutorial", game.Screen);
            Assert.Equal(0, game.Player.getJumpCount());
            game.Do("wait 3");
            Assert.Contains(game.Screen.Split('\n'), l => l.Contains("Hadoken(Clone)") || l.Contains("Fruit(Clone)"));
        }
    }
}
