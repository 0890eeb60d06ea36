/*
 * Shows a title, a label and a loading bar whose indicator fills as numbered load steps report in.
 * The caller passes each step's index to updateLoadIndicator. That method sets the fill to the
 * expected time of steps 1 through index divided by the expected time of all steps, both taken
 * from LOAD_TIMES. It also logs when a step's measured duration differs from its entry by more
 * than 30 ms.
 */
using System;

using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;

using Rogue.Gfx.Anims;

using UnityEngine;

namespace Rogue.Gfx.Screens
{
	public class LoadingScreen : LayerAnim, InputListener
	{
		/// <summary>
		/// Expected milliseconds per load step. Entry 0 is never summed, so steps count from index
		/// 1, and entries 1 onward sum to 4904.
		/// </summary>
		private static int[] LOAD_TIMES = new int[] {
			0,
			
			19, 19,
			336-3,
			24, 24, 23, 16,
			336-3, 
			336-3,
			336-3, 
			336-3, 
			208, 
			336-3, 
			200, 
			336-3, 
			336-3,
			200, 
			336-3, 
			88, 88, 88,
			336-3, 
			220,
			336-3, 
			24
			};
			
		private ImageAnim indicator;
		
		/// <summary>
		/// A value of -1 means no step has been timed yet; the first call only records a baseline.
		/// </summary>
		private long lastUpdateTime = -1L;

		public LoadingScreen(string version) : base("LoadingScreen", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
		{
			setVisible(false);

			TitleAnim title = new TitleAnim(version);
			addChild(title);
			
			TextAnim label = new TextAnim("LoadingLabel", 0, 115, Localization.getString(StrCat.Labels, Localization.LOADING_SCREEN_DESC), FontDefines.DEFAULT_FONT, 20, AnimObject.Align.Bottom);
			addChild(label);
			
			ImageAnim bar = new ImageAnim("LoadingBar", "rogue/images/interface/loadingBar", 0, 40, AnimObject.Align.Bottom);
			addChild(bar);
			
			indicator = new ImageAnim("LoadIndicator", "rogue/images/interface/loadIndicator", 0, 14, AnimObject.Align.Top);
			indicator.setShader((Shader)UnityEngine.Resources.Load("rogue/shaders/HealthShader"));
			bar.addChild(indicator);
			
			if(Singletons.RETINA)
			{
				setScale(1.5f, true);
			}
		}

		public override void setVisible(bool visible)
		{
			base.setVisible(visible);

			if(visible)
			{
				Singletons.client.setBackground(Background.LoginScreen);
			}
		}
		
		public void updateLoadIndicator(int index)
		{
			if(lastUpdateTime == -1L)
			{
				lastUpdateTime = Sequencer.getCurrentTime();
			}else if(index > 0 && index < LOAD_TIMES.Length){
				long time = Sequencer.getCurrentTime();
				int timeDelta = LOAD_TIMES[index]-(int)(time-lastUpdateTime);
				
				if(Math.Abs(timeDelta) > 30)
				{
					Debugger.debug("Load time differs more than 30ms (delta time = " + timeDelta + ", index = " + index + ", load time = " + (time-lastUpdateTime) + ").");
				}
				
				lastUpdateTime = time;
			}
			
			int maxLoadTime = getMaxLoadTime();
			int loadTime = getLoadTime(index);
			// For example, index 3 gives (19+19+333)/4904 ≈ 0.076. The last index gives 1, and an
			// out-of-range index gives 0.
			float cutoff = loadTime < maxLoadTime ? (loadTime/(float)maxLoadTime) : 1f;
			
			// The fraction is passed to the indicator's HealthShader material as _Cutoff.
			indicator.getMaterial().SetFloat("_Cutoff", cutoff);
		}
		
		private int getMaxLoadTime()
		{
			return getLoadTime(LOAD_TIMES.Length-1);
		}
		
		/// <summary>
		/// Sums entries 1 through index; any index outside 1..Length-1, including 0, yields 0.
		/// </summary>
		private int getLoadTime(int index)
		{
			if(index > 0 && index < LOAD_TIMES.Length)
			{
				int result = 0;
				
				for(int i = 1; i <= index; i++)
				{
					result += LOAD_TIMES[i];
				}
				
				return result;
			}
			
			return 0;
		}
		
		/// <summary>
		/// Input is ignored; the interface is satisfied with an empty handler.
		/// </summary>
		public void handleInputEvent(InputEvent e)
		{
		}
	}
}
