// The start (host): the project's 2D layer collision matrix (Unity's Physics2D settings), set at each start.
// Only these layer pairs meet; every other pair is ignored. Read from the game's OnTrigger/OnCollision handlers
// and their layer filters (GameGlobal.GameLayer).
using UnityEngine;

namespace Host
{
    public static class LayerMatrix
    {
        private static readonly GameGlobal.GameLayer[,] Meet =
        {
            // The hamster's foot and body: standing on ground and platforms (Player.OnCollisionEnter2D 9/10),
            // hits (obstacles' CollisionTransfer), pickups (PowerUps 19), pits and regions (RegionBlock, Tunnel 19).
            { GameGlobal.GameLayer.PlayerBody, GameGlobal.GameLayer.Ground },
            { GameGlobal.GameLayer.PlayerBody, GameGlobal.GameLayer.Blocks },
            { GameGlobal.GameLayer.PlayerBody, GameGlobal.GameLayer.Obstacles },
            { GameGlobal.GameLayer.PlayerBody, GameGlobal.GameLayer.Powerups },
            { GameGlobal.GameLayer.PlayerBody, GameGlobal.GameLayer.Region },
            // The checker below the feet opens one-way platforms (Block 14).
            { GameGlobal.GameLayer.PlayerChecker, GameGlobal.GameLayer.Blocks },
            // The magnet pulls pickups (PowerUps 15).
            { GameGlobal.GameLayer.Magnetic, GameGlobal.GameLayer.Powerups },
            // Kata mode: the giant's body walks into buildings (Building 8), its hands shake them and catch
            // people (Building, People 16), its foot knocks people down (People 18).
            { GameGlobal.GameLayer.Player, GameGlobal.GameLayer.Obstacles },
            { GameGlobal.GameLayer.Hook, GameGlobal.GameLayer.Obstacles },
            { GameGlobal.GameLayer.Hook, GameGlobal.GameLayer.People },
            { GameGlobal.GameLayer.Foot, GameGlobal.GameLayer.People }
        };

        public static void Apply()
        {
            for (int a = 0; a < 32; a++)
            {
                for (int b = a; b < 32; b++) Physics2D.IgnoreLayerCollision(a, b, true);
            }
            for (int i = 0; i < Meet.GetLength(0); i++) Physics2D.IgnoreLayerCollision((int)Meet[i, 0], (int)Meet[i, 1], false);
        }
    }
}
