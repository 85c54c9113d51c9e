// Stand-in for the analytics SDK's component: it reports nothing.
public class MobclickAgent : UnityEngine.MonoBehaviour { }
