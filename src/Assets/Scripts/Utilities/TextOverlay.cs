/*
 * Shows one text label, scaled by Helper.Instance.ScaleFactor, that fades away and removes itself.
 * Adding it to a container starts a tween that takes alpha to 0 over 2 seconds after a 1.5 second
 * delay, then detaches it. SetText puts text in, and breaks it into two lines when it is wider
 * than the screen width minus 250.
 */
using UnityEngine;

namespace Assets.Scripts.Utilities
{
    class TextOverlay : FContainer
    {
        FLabel label;


        public TextOverlay()
        {
            label = new FLabel("Dimbo72", "");
            label.scale = label.scale * Helper.Instance.ScaleFactor;
            AddChild(label);
        }



        public void SetText(string text)
        {
            label.text = text;
			
			if(label.textRect.width > Futile.screen.width - 250f) {
				MultiLineText();
			}
			
            alpha = 1;
        }
		
		private void MultiLineText()
		{
			bool alreadyDone = false;
			// Breaks at the first space at or after the middle. For "aa bb cc" (length 8) the
			// search starts at index 4 and finds a space at 5, giving "aa bb" and " cc". Text with
			// no space in its back half stays on one line.
			for(int i = label.text.Length / 2; i < label.text.Length; i++) {
				if(!alreadyDone) {
					if(label.text[i] == ' ') {
						string front = label.text.Substring(0, i);
						string back = label.text.Substring(i, label.text.Length - i);
						
						label.text = front + "\n" + back;
						alreadyDone = true;
					}
				}
			}
		}
		
		
		
		

        public override void HandleAddedToContainer(FContainer container)
        {
            base.HandleAddedToContainer(container);
            Go.to(this, 2.0f, new TweenConfig().floatProp("alpha", 0)
                .setDelay(1.5f)
                .onComplete(DoneFading));
        }

        void DoneFading(AbstractTween obj)
        {
            RemoveFromContainer();
        }
    }
}
