// Stand-in for the game's script host: loads a script assembly, creates its scripts and plays
// the game for them from typed lines, one command a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace GTA
{
    public static class Host
    {
        static void Main(string[] args){
            Run(args[0], Console.In);
        }

        /// <summary>
        /// Keys by name, enter NAME, leave, remove (the last vehicle), goto X Y Z and wait N (seconds); a frame after each line.
        /// </summary>
        public static void Run(string assemblyPath, TextReader input){
            Player.Local = new Player();
            List<Script> scripts = new List<Script>();
            foreach(Type type in Assembly.LoadFrom(assemblyPath).GetTypes()){
                if(type.IsSubclassOf(typeof(Script)) && !type.IsAbstract) scripts.Add((Script)Activator.CreateInstance(type));
            }
            Ped player = Player.Local.Character;
            string line;
            while((line = input.ReadLine()) != null){
                string[] words = line.Split(' ');
                Keys key;
                try {
                    if(words[0] == "enter" && words.Length > 1) player.CurrentVehicle = Player.Local.LastVehicle = new Vehicle { Name = line.Substring(6) };
                    else if(line == "leave") player.CurrentVehicle = null;
                    else if(line == "remove" && Player.Local.LastVehicle != null) Player.Local.LastVehicle.removed = true;
                    else if(words[0] == "goto" && words.Length == 4) player.Position = new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]));
                    else if(words[0] == "wait" && words.Length == 2) foreach(Script s in scripts) s.Wait(int.Parse(words[1]) * 1000);
                    else if(Enum.TryParse(line, out key)) foreach(Script s in scripts) s.Press(key);
                    else throw new FormatException();
                } catch(FormatException){
                    Console.WriteLine("Unknown line: " + line);
                }
                foreach(Script s in scripts) s.Frame();
            }
        }
    }
}
