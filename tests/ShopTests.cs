/*
 * Exercises the shop through the Game harness. Locked items report the rank that unlocks them.
 * Bought powerups act for exactly one following game before returning to unlocked. An unlocked
 * background replaces the one in the scene, an unlocked fighter is chosen for versus play, and gem
 * packs pass through the test store. Each test seeds the save, clicks through the screens and
 * checks the Screen text, the save or the Log.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        [Fact]
        public void ALockedPowerupTellsItsRankAndTheBoughtBarrierTakesOneHitInTheNextGame()
        {
            using var game = new Game();
            // At rank 3 the multiplier reports rank 5 and offers no OK button. Buying the shield
            // takes 2 of the 10 gems, leaving 8, and marks it in use.
            game.Saved(d => { Game.Returning(d); d.rank = 3; d.coinCounter = 10; d.powerupStateDict[PowerupType.shield] = PowerupState.unlocked; });
            game.Do("click ShopButton", "click MultiplierButton");
            Assert.Contains("text   PopupText: Unlocked at rank 5", game.Screen);
            Assert.DoesNotContain("PopupOkButton", game.Screen);
            game.Do("click PopupCancelButton", "click ShieldButton", "click BuyButton", "click PopupOkButton");
            Assert.Contains("button ShieldButton [shield_used]", game.Screen);
            Assert.Equal(8, SaveDataManager.data.coinCounter);

            game.Do("click ShopCloseButton");
            // In the round the barrier shows, then disappears after a hit that leaves the player
            // alive. Once the round ends, the shield is back to unlocked and no powerup is
            // selected.
            game.StartRound();
            Assert.Contains("world  Barrier", game.Screen);
            Assert.True(game.Until(() => !game.Screen.Contains("world  Barrier")));
            Assert.False(game.Player.isDeath());
            game.LoseRound();
            game.Do("wait 5");
            Assert.Equal(PowerupState.unlocked, SaveDataManager.data.powerupStateDict[PowerupType.shield]);
            Assert.False(SaveDataManager.data.CheckIfPowerupSelected());
        }

        [Fact]
        public void TheMultiplierGivesTwoGemsAKick()
        {
            using var game = new Game();
            // With the multiplier selected, the first deflected kick leaves 2 gems in the save.
            game.Saved(d => { Game.Returning(d); d.powerupStateDict[PowerupType.multiplier] = PowerupState.bought; d.selectedPowerup = (int)PowerupType.multiplier; });
            game.StartRound();
            Assert.True(game.Dodge(() => game.Player.getDeflectCount() == 1));
            Assert.Equal(2, SaveDataManager.data.coinCounter);
        }

        [Fact]
        public void TheReviverBringsThePlayerBackOnceWithoutThePopup()
        {
            using var game = new Game();
            game.Saved(d => { Game.Returning(d); d.powerupStateDict[PowerupType.revive] = PowerupState.bought; d.selectedPowerup = (int)PowerupType.revive; });
            game.StartRound();
            // The revival shows when a fighter stands at the position seen at the start of versus
            // play. The player is alive and the continue popup's NoButton never appears. After the
            // round the reviver returns to unlocked.
            Assert.True(game.Until(() => game.Screen.Contains("world  Cebol (240, -52)") || game.Screen.Contains("world  Bertha (-240, -52)")));
            Assert.False(game.Player.isDeath());
            Assert.DoesNotContain("NoButton", game.Screen);
            game.LoseRound();
            game.Do("wait 5");
            Assert.Equal(PowerupState.unlocked, SaveDataManager.data.powerupStateDict[PowerupType.revive]);
        }

        [Fact]
        public void AnUnlockedBackgroundReplacesTheBackgroundALockedOneTellsItsRank()
        {
            using var game = new Game();
            game.Saved(Game.Returning);
            // While locked, bg2 reports rank 11. Once the save unlocks it, its button marks it
            // active, and closing the shop swaps the bg1 instance for a bg2 clone and stores bg2
            // as the selected background.
            game.Do("click ShopButton", "click Background2Button");
            Assert.Contains("text   PopupText: Unlocked at rank 11", game.Screen);
            game.Do("click PopupCancelButton", "click ShopCloseButton");

            game.Saved(d => d.backgroundAvaibilityDict[BackgroundType.bg2] = BackgroundAvaibilityState.unlocked);
            game.Do("click ShopButton", "click Background2Button");
            Assert.Contains("button Background2Button [bg2_active]", game.Screen);
            game.Do("click ShopCloseButton");
            Assert.Contains("world  Background_bg2(Clone)", game.Screen);
            Assert.DoesNotContain("Background_bg1", game.Screen);
            Assert.Equal(BackgroundType.bg2, SaveDataManager.data.SelectedBackground);
        }

        [Fact]
        public void FightersAreChosenOnceUnlockedAndVersusStartsTheGame()
        {
            using var game = new Game();
            game.Saved(Game.Returning);
            // Bertha is locked at rank 7 with a price of 2. Reopening the shop shows the first tab
            // again, so the fighter buttons are hidden until the fighters tab is chosen.
            game.Do("click ShopButton", "click FightersTabButton", "click BerthaButton");
            Assert.Contains("text   PopupText: Unlocked at rank 7", game.Screen);
            Assert.Contains("text   PopupPrice: Unlock for 2", game.Screen);
            game.Do("click PopupCancelButton", "click ShopCloseButton", "click ShopButton");
            Assert.Contains("button FightersTabButton", game.Screen);
            Assert.DoesNotContain("BerthaButton", game.Screen);
            game.Do("click ShopCloseButton");

            // An unlocked Cebol is chosen as the right fighter. Versus places him on the field and
            // empties the private backKeyActionList, read here by reflection. After 2.5 seconds
            // the title is gone, and a duo special is expected within 5.
            game.Saved(d => d.UnlockCharacter(CharacterType.cebol));
            game.Do("click ShopButton", "click FightersTabButton", "click CebolButton");
            Assert.Contains("button CebolButton [cebol_active]", game.Screen);
            Assert.Equal("cebol", SaveDataManager.data.selectedCharacterRight);
            game.Do("click VSButton");
            Assert.Contains("world  Cebol (240, -52)", game.Screen);
            var backKeys = typeof(GameControllerScript).GetField("backKeyActionList", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Empty((System.Collections.IList)backKeys.GetValue(game.Controller));
            game.Do("wait 2.5");
            Assert.DoesNotContain("StartButton", game.Screen);
            Assert.True(game.Until(() => game.Screen.Contains("hadoken_duo"), 5));
        }

        [Fact]
        public void GemPacksGoToTheStoreWhichAnswersUnpaidAndAPaidPackAddsItsGems()
        {
            using var game = new Game();
            // With 5 gems the store declines the 350 pack, and after quitting and restarting the
            // save still holds 5. A confirmed test payment then shows 355 in the gem shop. Restore
            // only logs that the platform does not support it.
            game.Saved(d => { Game.Returning(d); d.coinCounter = 5; });
            game.Do("click ShopButton", "click ShopGemsPlus", "click Gems350Button");
            Assert.Contains("purchase of gems350 declined", game.Log);
            Host.Quit();
            game.Restart();
            Assert.Equal(5, SaveDataManager.data.coinCounter);
            game.Do("click ShopButton", "click ShopGemsPlus");
            UnityPurchasing.ConfirmPaymentForTest("gems350");
            Assert.Contains("text   GemShopGems: 355", game.Screen);
            game.Do("click RestoreButton");
            Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxEditor", game.Log);
        }
    }
}
