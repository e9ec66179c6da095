
/// <summary>
/// Base for on-screen mobs: baseDrawView fires IntroAnimations once on the first draw, then calls
/// DrawView on every pass; subclasses override the hooks.
/// </summary>
public class MobGUI {

	public bool mobComplete;
	
	public bool introAnimationsFired;

	public MobGUI(){
		
	}

	public void baseDrawView(){
		UnityEngine.GUI.depth = 6;
		
		if(!introAnimationsFired){
			introAnimationsFired = true;
			this.IntroAnimations();
		}
		
		DrawView();
	}

	public void baseCleanup(){
		Cleanup();
	}

	public virtual void DrawView(){}

	public virtual void Cleanup(){}

	public virtual void IntroAnimations(){}
}
