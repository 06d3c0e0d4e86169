/*
 * Lets the player place one bomb at a time, either in the vehicle they are sitting in or at their
 * feet, and set it off with a key. The key handler changes the shared fields: the bomb vehicle,
 * the ground position, the remaining count and the explosion kind. The one-second tick clears the
 * explosion message after a few ticks. The per-frame draw reads the same fields to show that
 * message and the bomb status.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GTA;
using GTA.Native;

namespace BombsFun
{
    public class Explosion : Script
    {
        private bool drawBombs;
        private bool drawBlip;
        private Blip bombBlip;
        private Vehicle bombVehicle = null;
        /// <summary>
        /// The origin works as the marker for "no ground bomb set", and the End handler tests for
        /// exactly this value.
        /// </summary>
        private Vector3 bombPosition = new Vector3(0f,0f,0f);
        /// <summary>
        /// One object, created when the script is built, is reused for every ground bomb: it is
        /// moved to the player on placement and back to the origin after detonation.
        /// </summary>
        private GTA.Object groundBomb = World.CreateObject("Gb_box02", new Vector3(0f, 0f, 0f));
        /// <summary>
        /// This starts at 1, drops to 0 when a bomb is placed and returns to 1 on detonation, so
        /// the draw code reads 1 or more as nothing placed.
        /// </summary>
        private int bombsRemaining = 1;
        /// <summary>
        /// Holds "vehicle", "position" or "" and picks which explosion message to draw; the tick
        /// handler empties it again.
        /// </summary>
        private string drawBoom = "";
        private int elapsedSecs = 0;
        private string boomName = "";

        public Explosion()
        {
            this.KeyDown += new GTA.KeyEventHandler(Explosion_KeyDown);
            this.PerFrameDrawing += new GraphicsEventHandler(gfxDraw);
            // A 1000 ms interval makes each tick one second, which is what elapsedSecs counts.
            this.Interval = 1000;
            this.Tick += new EventHandler(Explosion_Tick);
            // The ground object gets a blip at startup, hidden until a bomb is placed.
            bombBlip = groundBomb.AttachBlip();
            bombBlip.Display = BlipDisplay.Hidden;
            drawBombs = Settings.GetValueBool("DRAWMENU", "DRAWING", true);
            drawBlip = Settings.GetValueBool("DRAWBLIP", "DRAWING", true);
        }
        private void Explosion_KeyDown(object sender, GTA.KeyEventArgs e)
        {
            if(e.Key == Keys.Insert) // Bind a bomb
            {
                if(bombsRemaining >= 1){
                    if(Player.Character.isInVehicle() == true){
                        bombVehicle = Player.LastVehicle;
                        bombsRemaining = bombsRemaining - 1;
                        boomName = bombVehicle.Name;
                        Game.DisplayText("Bomb has been put in the vehicle.");
                        if(drawBlip == true){
                            bombBlip = bombVehicle.AttachBlip();
                            bombBlip.Color = BlipColor.Red;
                            bombBlip.Display = BlipDisplay.ArrowOnly;
                        }
                    }else{
                        bombPosition = Player.Character.Position;
                        bombsRemaining = bombsRemaining - 1;
                        Game.DisplayText("Bomb has been placed on the ground.");
                        groundBomb.Position = bombPosition;
                        if(drawBlip == true){
                            bombBlip = groundBomb.AttachBlip();
                            bombBlip.Color = BlipColor.Red;
                            bombBlip.Display = BlipDisplay.ArrowOnly;
                        }
                    }
                }else Game.DisplayText("No bombs remaining.");
            }else if(e.Key == Keys.End){ // Detonate bomb
                    // A vehicle bomb is checked first; a non-null bombVehicle means the bomb is in
                    // a vehicle.
                    if(bombVehicle != null) // Detonate a bomb in a vehicle
                    {
                        if(bombVehicle.Exists()){
                            bombVehicle.Explode();
                            drawBoom = "vehicle";
                        }
                        // The count is restored and the reference cleared even when the vehicle no
                        // longer exists, so the bomb can be placed again.
                        bombsRemaining = bombsRemaining + 1;
                        bombVehicle = null;
                        if(drawBlip == true && bombBlip.Exists()) bombBlip.Delete();
                    }else if(bombPosition != new Vector3(0f,0f,0f)){
                        // The ground object sits at bombPosition, set on placement, so this
                        // explodes where the bomb was left.
                        World.AddExplosion(groundBomb.Position);
                        bombsRemaining = bombsRemaining + 1;
                        drawBoom = "position";
                        bombPosition = new Vector3(0f,0f,0f);
                        groundBomb.Position = new Vector3(0f,0f,0f);
                        if(drawBlip == true) bombBlip.Delete();
                    }else{
                        Game.DisplayText("No bombs are set.");
                    }  
            }
        }

        private void Explosion_Tick(object sender, EventArgs e) /* Clear explosion timer */
        {
            if(drawBoom == "vehicle" || drawBoom == "position"){ // Check if explosion happened
                // Trace: ticks raise elapsedSecs 0→1→2→3, and the fourth tick sees 3, resets it
                // and clears the message.
                if(elapsedSecs >= 3){ // If true stop drawing
                    elapsedSecs = 0;
                    drawBoom = "";
                }else{
                    elapsedSecs++; // If false increase timer
                }
            }
        }

        private void gfxDraw(object sender, GraphicsEventArgs e) /* Per-frame draw */
        {
            // Screen units make coordinates fractions of the screen, so 0.9 is near the bottom.
            e.Graphics.Scaling = FontScaling.ScreenUnits;
            if(drawBoom == "vehicle"){ // Check how explosion happened
                e.Graphics.DrawText("Boom!", 0.4f, 0.9f, Color.Tomato);
                e.Graphics.DrawText("Vehicle " + boomName + " has exploded.", 0.45f, 0.9f, Color.White);
            }else if(drawBoom == "position"){
                e.Graphics.DrawText("Boom!", 0.4f, 0.9f, Color.Tomato);
                e.Graphics.DrawText("Bomb placed on the ground has exploded.", 0.45f, 0.9f, Color.White);
            }
            if(drawBombs == true){
                e.Graphics.DrawText("Current bombs:", 0.75f, 0.95f, Color.Tomato);
                // With a single bomb, a remaining count means nothing is placed; otherwise
                // bombVehicle decides vehicle or ground.
                if(bombsRemaining >= 1) e.Graphics.DrawText("No bombs are placed.", 0.75f, 0.97f, Color.White);
                else if(bombVehicle != null) e.Graphics.DrawText("Bomb is attached to vehicle " + boomName + ".", 0.75f, 0.97f, Color.White);
                else e.Graphics.DrawText("Bomb is placed on the ground.", 0.75f, 0.97f, Color.White);
            }
        }
    }
}
