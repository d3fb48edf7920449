using UnityEngine;

namespace GameHost.Scenes
{
    /// <summary>
    /// The prefabs that scripts load from Resources: blank models with the game's components. Ship
    /// values are placeholders chosen so that every rule (unlock level, prices, rarity, abilities)
    /// can be reached in play.
    /// </summary>
    public static class ResourcePrefabs
    {
        private static readonly string[] _Items = { "Gold", "Diamond", "Ship Part tier 1", "Ship Part tier 2", "Ship Part tier 3",
            "Wooden Chest", "Bronze Chest", "Silver Chest", "Golden Chest", "Black Chest",
            "Special Item/Compass of Fate", "Special Item/Pistrol of Destroyer", "Special Item/Cutlass of Venge" };

        public static void Register()
        {
            foreach (string item in _Items)
                Engine.RegisterPrefab("3DUI/" + item, Model(item.Substring(item.LastIndexOf('/') + 1)));
            int[] tierCounts = { 9, 12, 8 };
            for (int tier = 1; tier <= 3; tier++)
                for (int j = 1; j <= tierCounts[tier - 1]; j++)
                    Engine.RegisterPrefab("Ships/Ship" + (tier * 100 + j), Ship(tier * 100 + j, tier, j));
            for (int j = 1; j <= 4; j++) Engine.RegisterPrefab("Ships/Special/Ship" + (1100 + j), Ship(1100 + j, 1, j));
            for (int j = 1; j <= 3; j++) Engine.RegisterPrefab("Ships/Special/Ship" + (1300 + j), Ship(1300 + j, 3, j));
            Engine.RegisterPrefab("Materials/Freeze", new Material("Freeze"));
        }

        private static GameObject Model(string name)
        {
            return Build.Prefab(() =>
            {
                GameObject go = Build.Go(name);
                go.AddComponent<MeshRenderer>().material = new Material(name);
                return go;
            });
        }

        /// <summary>
        /// A ship model: ShipData, a hull and the cannons "CannonR{i}" / "CannonL{i}" along its sides.
        /// Attack is a quarter of tier-1 health, so the starter 101 at level 1 (55 a shot) sinks the
        /// stage-1 boss (Ship201's 420 health points x 4) in about 15 s of broadsides.
        /// </summary>
        private static GameObject Ship(int number, int tier, int index)
        {
            int cannons = tier + 1;
            int[] slots = new int[11];
            for (int i = 1; i <= 10; i++) slots[i] = (i + index - 2) % 17 + 1;
            GameObject ship = Model("Ship" + number);
            Build.Add<ShipData>(ship,
                "_ShipName", "SHIP " + number, "_ShipNumber", number, "_ShipTier", tier, "_ShipRare", index,
                "_CannonLeft", cannons, "_CannonRight", cannons, "_AbilitySlot", slots,
                "_PlayerLevelToUnlock", number == 101 ? 1 : tier * 10 + index - 10 + (tier == 1 ? 1 : 0),
                "_ShipGoldPrice", 1000 * tier * index, "_ShipDiamondPrice", 10 * tier * index,
                "_BaseAttack", 50f * tier + 5 * index, "_BaseHealthPoint", 200f * tier + 20 * index, "_BaseSpeed", 5f);
            for (int i = 1; i <= cannons; i++)
            {
                Build.Go("CannonR" + i, ship).transform.localPosition = new Vector3(1.5f, 1f, i - cannons / 2f);
                Build.Go("CannonL" + i, ship).transform.localPosition = new Vector3(-1.5f, 1f, i - cannons / 2f);
            }
            return ship;
        }
    }
}
