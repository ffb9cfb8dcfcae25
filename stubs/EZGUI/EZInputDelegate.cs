// Stand-in for EZ GUI's EZInputDelegate: called with each input event a control receives.
public delegate void EZInputDelegate(ref POINTER_INFO ptr);
