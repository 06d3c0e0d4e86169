// Stand-in for the game's .NET script API (namespace GTA), written from what src/Explosion.cs calls:
// each thing a script makes happen in the game is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace GTA
{
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
    public delegate void GraphicsEventHandler(object sender, GraphicsEventArgs e);
    public enum FontScaling { ScreenUnits }
    public enum BlipColor { Red }
    public enum BlipDisplay { Hidden, ArrowOnly }

    public class KeyEventArgs : EventArgs
    {
        public Keys Key;
    }

    public class GraphicsEventArgs : EventArgs
    {
        public Graphics Graphics = new Graphics();
    }

    public class Graphics
    {
        public FontScaling Scaling;
        public void DrawText(string text, float x, float y, System.Drawing.Color color){
            Console.WriteLine("Drawn at " + x + ", " + y + ": " + text);
        }
    }

    /// <summary>The base of every script: the host sends it keys, time and frames.</summary>
    public abstract class Script
    {
        public event KeyEventHandler KeyDown;
        public event EventHandler Tick;
        public event GraphicsEventHandler PerFrameDrawing;
        public int Interval = 100;
        public SettingsFile Settings;
        public Player Player { get { return Player.Local; } }
        private int waited;

        protected Script(){
            // The settings file is named after the script's assembly and lies beside it.
            this.Settings = new SettingsFile(Path.ChangeExtension(GetType().Assembly.Location, ".ini"));
        }
        internal void Press(Keys key){ KeyDown?.Invoke(this, new KeyEventArgs { Key = key }); }
        internal void Frame(){ PerFrameDrawing?.Invoke(this, new GraphicsEventArgs()); }
        internal void Wait(int ms){
            // Tick is raised only while the host is told to wait. Each full Interval of the
            // accumulated milliseconds fires it once, and the remainder carries over to the next
            // wait, so a 3000 ms wait at the default 100 fires thirty ticks. The game's own host
            // raises Tick as real time passes.
            for(waited += ms; waited >= Interval; waited -= Interval) Tick?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>An ini file.</summary>
    public class SettingsFile
    {
        private Dictionary<string, string> values = new Dictionary<string, string>();

        public SettingsFile(string path){
            string section = "";
            if(File.Exists(path)) foreach(string raw in File.ReadAllLines(path)){
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if(line.StartsWith("[") && line.EndsWith("]")) section = line.Substring(1, line.Length - 2);
                else if(eq > 0) values[section + "/" + line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }
        public bool GetValueBool(string name, string category, bool defaultValue){
            string text;
            bool value;
            return values.TryGetValue(category + "/" + name, out text) && bool.TryParse(text, out value) ? value : defaultValue;
        }
    }

    public struct Vector3
    {
        public float X, Y, Z;
        public Vector3(float x, float y, float z){ X = x; Y = y; Z = z; }
        public static bool operator ==(Vector3 a, Vector3 b){ return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Vector3 a, Vector3 b){ return !(a == b); }
        public override string ToString(){ return X + ", " + Y + ", " + Z; }
    }

    public class Player
    {
        /// <summary>The host makes him anew for each game.</summary>
        public static Player Local = new Player();
        public Ped Character = new Ped();
        public Vehicle LastVehicle;
    }

    public class Ped
    {
        public Vector3 Position = new Vector3(100f, 100f, 1f);
        public Vehicle CurrentVehicle;
        public bool isInVehicle(){ return CurrentVehicle != null; }
    }

    public class Vehicle
    {
        public string Name;
        internal bool removed;
        public bool Exists(){ return !removed; }
        public Blip AttachBlip(){ return new Blip("vehicle " + Name) { owner = this }; }
        public void Explode(){ if(removed) throw new InvalidOperationException(); Console.WriteLine("Vehicle " + Name + " explodes."); }
    }

    public class Object
    {
        public string Model;
        public Vector3 Position;
        public Blip AttachBlip(){ return new Blip("object " + Model); }
    }

    public class Blip
    {
        private string target;
        internal Vehicle owner;
        public BlipColor Color;
        public Blip(string target){ this.target = target; }
        public BlipDisplay Display {
            set {
                if(value == BlipDisplay.Hidden) Console.WriteLine("Blip on " + target + " hidden.");
                else Console.WriteLine("Blip " + Color + " " + value + " on " + target + ".");
            }
        }
        public bool Exists(){ return owner == null || owner.Exists(); }
        public void Delete(){ if(!Exists()) throw new InvalidOperationException(); Console.WriteLine("Blip on " + target + " deleted."); }
    }

    public static class World
    {
        public static Object CreateObject(string model, Vector3 position){
            return new Object { Model = model, Position = position };
        }
        public static void AddExplosion(Vector3 position){ Console.WriteLine("Explosion at " + position + "."); }
    }

    public static class Game
    {
        public static void DisplayText(string text){ Console.WriteLine("Text: " + text); }
    }
}

namespace GTA.Native
{
    // The script only names this namespace.
    public static class Function { }
}
