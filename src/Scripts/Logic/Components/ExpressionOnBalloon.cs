/*
 * Maps each balloon expression to the material assigned in the inspector. The last instance to run
 * Awake becomes the global SINGLETON.
 */
using UnityEngine;

public class ExpressionOnBalloon : P8Core.P8Component
{
	private static ExpressionOnBalloon _instance = null;
	public static ExpressionOnBalloon SINGLETON{
		get{
			return _instance;
		}
	}
	
	void Awake()
	{
		_instance = this;
	}
	
	public enum ExpressionEnum{
		CHASING,
		BREAKER,
		COMPASS,
		SURGE,
		EMPOWER,
		ENLARGE,
		REEL,
		PUSH,
		CUT,
		SPEEDER,
		SPLASH,
		UNTOUCH,
		NONE,
	}
	
	public Material ChasingMat;
	public Material BreakerMat;
	public Material CompassMat;
	public Material SurgeMat;
	public Material EmpowerMat;
	public Material EnlargeMat;
	public Material ReelMat;
	public Material PushMat;
	public Material CutMat;
	public Material SpeederMat;
	public Material SplashMat;
	public Material UntouchMat;
	/// <summary>
	/// The switch does not follow the enum's order. NONE and any unlisted value fall back to
	/// ChasingMat, so a balloon always gets a material and never null unless ChasingMat itself is
	/// unset.
	/// </summary>
	public Material GetMaterial(ExpressionEnum expression){
		Material ret;
		
		switch(expression){
			case ExpressionEnum.CHASING:ret = ChasingMat;break;
			case ExpressionEnum.BREAKER:ret = BreakerMat;break;
			case ExpressionEnum.COMPASS:ret = CompassMat;break;
			case ExpressionEnum.CUT:ret = CutMat;break;
			case ExpressionEnum.EMPOWER:ret = EmpowerMat;break;
			case ExpressionEnum.ENLARGE:ret = EnlargeMat;break;
			case ExpressionEnum.PUSH:ret = PushMat;break;
			case ExpressionEnum.REEL:ret = ReelMat;break;
			case ExpressionEnum.SPEEDER:ret = SpeederMat;break;
			case ExpressionEnum.SPLASH:ret = SplashMat;break;
			case ExpressionEnum.SURGE:ret = SurgeMat;break;
			case ExpressionEnum.UNTOUCH:ret = UntouchMat;break;
			default:ret = ChasingMat;break;
		}
		
		return ret;
	}	
}
