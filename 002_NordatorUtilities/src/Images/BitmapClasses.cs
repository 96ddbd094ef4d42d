/*
 * Handler for bitmap events, which receives the sender and a BitmapEventArgs.
 */
using System;

namespace Nordator.Utilities.Images
{
public delegate void BitmapEventHandler(Object sender, BitmapEventArgs e);
}
