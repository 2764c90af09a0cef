using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The animals of an endless run and their mount: a raccoon the track places lets an animal out,
    // and the runner that catches the rabbit rides the fox (Config/TrackBlock.txt, Item.txt, Mount.txt).
    [Collection("game")]
    public class AnimalTests
    {
        [Fact]
        public void An_endless_runner_meets_an_animal_and_catching_the_rabbit_rides_the_fox()
        {
            RunStageTests.RunWithSaveGameKept(() =>
            {
                RunStageTests.StartEndless(() => { });
                GamePlayer player = GamePlayer.Instance;
                // Kept from the obstacles, the runner passes the raccoons until one lets out a rabbit and catches it.
                player.SetInvincible(200f, -1f);
                Assert.True(Engine.RunUntil(() => AnimalManager.Instance.curAnimal != null, 120f), "no animal came out on the track");
                // An animal that is not caught counts as gained once, when it is cleared.
                int animal = (int)AnimalManager.Instance.curAnimal.GetComponent<AnimalController>().animalType;
                int counted = GameController.Instance.GetItemStorage(ItemDefine.ItemGeneralType.Animal).GetNum(animal);
                Assert.True(Engine.RunUntil(() => AnimalManager.Instance.curAnimal == null, 60f), "the animal was never cleared");
                Engine.Run(1f);
                Assert.InRange(GameController.Instance.GetItemStorage(ItemDefine.ItemGeneralType.Animal).GetNum(animal) - counted, 0, 1);
                Assert.True(Engine.RunUntil(() => player.GetComponentInChildren<FoxMount>() != null, 90f), "the runner rides no fox");
                Assert.True(player.isRideMount);
                Transform seat = player.playerMesh;
                while (seat != null && seat.GetComponent<FoxMount>() == null)
                    seat = seat.parent;
                Assert.True(seat != null, "the runner is not seated on the fox");
            });
        }
    }
}
