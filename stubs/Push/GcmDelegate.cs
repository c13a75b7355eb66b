// Stand-in for the GCM push plugin's callback type (called with the registration key).
public delegate void GcmDelegate(string msg);
