using System;
using System.IO;
using BombsFun;
using GTA;
using Xunit;

/// <summary>Each test plays typed lines through the stand-in's host.</summary>
public class ExplosionTests
{
    /// <summary>
    /// Semicolons become line breaks, so "enter Taxi;Insert" is two host lines. A fresh writer each
    /// call means the returned text holds only this run.
    /// </summary>
    private static string Play(string lines){
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Host.Run(typeof(Explosion).Assembly.Location, new StringReader(lines.Replace(';', '\n')));
        return output.ToString();
    }

    private static int Count(string output, string text){
        // Splitting on the text gives one more piece than there are matches: "a Boom! b Boom!"
        // splits into three pieces, giving 2.
        return output.Split(new[] { text }, StringSplitOptions.None).Length - 1;
    }

    [Fact]
    public void VehicleBombExplodesTheVehicle(){
        string output = Play("enter Taxi;Insert;leave;End");
        Assert.Contains("Text: Bomb has been put in the vehicle.", output);
        Assert.Contains("Bomb is attached to vehicle Taxi.", output);
        Assert.Contains("Blip Red ArrowOnly on vehicle Taxi.", output);
        // Later checks look only after the explosion line. If the vehicle never explodes, IndexOf
        // gives -1 and Substring throws, which fails the test.
        string end = output.Substring(output.IndexOf("Vehicle Taxi explodes."));
        Assert.Contains("Blip on vehicle Taxi deleted.", end);
        Assert.Contains("Boom!", end);
        Assert.Contains("Vehicle Taxi has exploded.", end);
        Assert.Contains("No bombs are placed.", end);
        // "remove" makes the stub's Vehicle.Exists false, so the script must not explode it, and
        // the next Insert goes to the ground.
        output = Play("enter Taxi;Insert;leave;remove;End;Insert"); // The game removed the Taxi.
        Assert.DoesNotContain("Boom!", output);
        Assert.Contains("placed on the ground.", output);
    }

    [Fact]
    public void GroundBombExplodesWhereItWasPlaced(){
        string output = Play("goto 5 5 1;Insert;goto 20 0 1;End");
        Assert.Contains("Bomb is placed on the ground.", output);
        Assert.Contains("Explosion at 5, 5, 1.", output);
        Assert.Contains("Bomb placed on the ground has exploded.", output);
    }

    [Fact]
    public void OneBombAtATime(){
        Assert.Contains("Text: No bombs remaining.", Play("Insert;Insert"));
        Assert.Contains("Text: No bombs are set.", Play("End"));
        // After End, a new bomb may be placed, so the ground placement text appears twice.
        Assert.Equal(2, Count(Play("Insert;End;Insert"), "Text: Bomb has been placed on the ground."));
    }

    [Fact]
    public void NoticeClearsAfterFourSeconds(){
        // One frame after End, one after wait 3, none after wait 1.
        Assert.Equal(2, Count(Play("Insert;End;wait 3;wait 1"), "Boom!"));
    }

    [Fact]
    public void SettingsTurnOffPanelAndBlip(){
        string path = Path.ChangeExtension(typeof(Explosion).Assembly.Location, ".ini");
        string shipped = File.Exists(path) ? File.ReadAllText(path) : null;
        // The Script constructor reads this file when Play creates the scripts, so it must be
        // written before Play runs.
        File.WriteAllText(path, "[DRAWING]\nDRAWMENU=false\nDRAWBLIP=false\n");
        try {
            string output = Play("enter Taxi;Insert;End;leave;Insert;End");
            Assert.DoesNotContain("Current bombs:", output);
            Assert.DoesNotContain("ArrowOnly", output);
        } finally {
            if(shipped == null) File.Delete(path);
            else File.WriteAllText(path, shipped);
        }
    }
}
