// Stand-in for Microsoft.Xaml.Behaviors.Wpf (not served by the package feed): not its code.
using System;
using System.Windows.Media;

namespace Microsoft.Xaml.Behaviors.Media
{
    /// <summary>Plays the sound at Source when its trigger fires.</summary>
    public class PlaySoundAction : TriggerAction
    {
        public Uri Source { get; set; }

        protected internal override void Invoke(object parameter)
        {
            if (Source == null)
            {
                return;
            }
            var player = new MediaPlayer();
            player.Open(Source);
            player.Play();
        }
    }
}
