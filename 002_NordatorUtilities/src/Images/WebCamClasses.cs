/*
 * Handler for webcam events, which receives the sender and a WebCamEventArgs.
 */
namespace Nordator.Utilities.Images
{
public delegate void WebCamEventHandler(object sender, WebCamEventArgs e);
}
