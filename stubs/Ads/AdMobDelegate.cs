// Stand-in for the AdMob plugin's callback type (called with a message when a banner loaded).
public delegate void AdMobDelegate(string msg);
