using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SpecialMoveTests
    {
        [Theory]
        [InlineData("mea", "biu", "0_0,1_0,2_0", "Dodge Mea's laser attack", 1)]
        [InlineData("mea", "biu", "0_3,1_4,2_1", "Dodge Mea's Fireball attack", 1)]
        [InlineData("mea", "biu", "0_3,1_4,2_1", "Dodge Biu's Triple Attack", 2)]
        [InlineData("mea", "biu", "0_0,1_0,2_2", "Dodge Biu's Ice Attack", 1)]
        [InlineData("bertha", "cebol", "0_9,1_8,2_1", "Dodge Bertha's Volley Attack", 1)]
        [InlineData("bertha", "cebol", "0_9,1_8,2_1", "Dodge Duo's Trick Shot", 2)]
        [InlineData("bertha", "cebol", "0_8,1_9,2_1", "Dodge Duo's Reverse Shot", 1)]
        [InlineData("bertha", "cebol", "0_0,1_7,2_1", "Dodge Bertha's Tennis Attack", 1)]
        public void Probe(string left, string right, string missions, string goal, int seed)
        {
            using var game = new Game(seed);
            SaveDataManager.data.playCounter = 1;
            SaveDataManager.data.selectedCharacterLeft = left;
            SaveDataManager.data.selectedCharacterRight = right;
            SaveDataManager.data.achievementIndexList = missions.Split(',').ToList();
            SaveDataManager.data.powerupStateDict[PowerupType.shield] = PowerupState.bought;
            SaveDataManager.data.selectedPowerup = (int)PowerupType.shield;
            SaveDataManager.Save();
            game.Restart(seed);
            game.Do("click TakeBonusButton", "click StartButton", "wait 2.5");
            var gc = game.Controller;
            bool reached = game.Dodge(() => game.Screen.Contains("MissionNoticeText: " + goal) || game.Player.isDeath(), 40);
            Assert.True(reached && !game.Player.isDeath(), game.Screen + game.Log.Substring(System.Math.Max(0, game.Log.Length - 3000)));
        }
    }
}
