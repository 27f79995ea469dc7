/*
 * Keeps a stack of WebViewObject views, so the newest view sits on top and the margin, URL and
 * visibility setters act only on that top view. Starting a view creates a GameObject with a
 * WebViewObject, gives it a JavaScript callback, loads the URL, places and shows it, then pushes
 * it. Terminate pops and destroys the top view, so the one below becomes current again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace JALLELIX
{
    public static class WebViewController
    {

        private static Stack<WebViewObject> webViews;
        /// <summary>
        /// Created on first read, so this getter does not return null.
        /// </summary>
        public static Stack<WebViewObject> WebViews { get { return WebViewController.webViews ?? (WebViewController.webViews = new Stack<WebViewObject>()); } }
        private static WebViewObject CurrentWebView {
            get {
                // Reads the field, not WebViews, so asking for the top view does not create the
                // stack. With no views it returns null and the setters below do nothing.
                if (WebViewController.webViews != null && WebViewController.webViews.Count > 0)
                {
                    return WebViewController.webViews.Peek();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///   <para>Start WebView with url and Rect.</para>
        /// </summary>
        /// <param name="_url"></param>
        /// <param name="_rect"></param>
        public static void StartWebView(string _url, Vector4 _rect, Action<string> function)
        {
            GameObject obj = new GameObject("WebView");
            WebViewObject webView = obj.AddComponent<WebViewObject>();
            if (function == null)
            {
                // A null callback falls back to the empty CallFromJS, so Init gets a handler in
                // both branches.
                webView.Init(WebViewController.CallFromJS);
            }
            else
            {
                webView.Init(function);
            }
            webView.LoadURL(_url);
            // The four Vector4 parts are cast to int in x, y, z, w order. Fractions are cut toward
            // zero, so 10.9 becomes 10.
            webView.SetMargins((int)_rect.x, (int)_rect.y, (int)_rect.z, (int)_rect.w);
            webView.SetVisibility(true);
            WebViewController.WebViews.Push(webView);
            // After the push the new view is CurrentWebView, the view SetUrl acts on.
            WebViewController.SetUrl(_url);
        }

        /// <summary>
        ///   <para>Start WebView with url  center position and 0 ~ 1 scale .</para>
        /// </summary>
        /// <param name="_url"></param>
        /// <param name="_center"></param>
        /// <param name="_scale"></param>
        public static void StartWebView(string _url, Vector2 _center, Vector2 _scale, Action<string> function)
        {
            GameObject obj = new GameObject("WebView");
            WebViewObject webView = obj.AddComponent<WebViewObject>();
            if (function == null)
            {
                webView.Init(WebViewController.CallFromJS);
            }
            else
            {
                webView.Init(function);
            }
            webView.LoadURL(_url);
            // Here the view is placed by a center and a 0 to 1 scale instead of margins.
            webView.SetCenterPositionWithScale(_center, _scale);
            webView.SetVisibility(true);
            WebViewController.WebViews.Push(webView);
            WebViewController.SetUrl(_url);
        }

        public static void SetMargins(Vector4 _rect)
        {
            WebViewObject webView = WebViewController.CurrentWebView;
            if (webView != null)
            {
                webView.SetMargins((int)_rect.x, (int)_rect.y, (int)_rect.z, (int)_rect.w);
            }
        }

        /// <summary>
        /// Pops the top view only, and views below stay alive. An empty stack makes this do
        /// nothing.
        /// </summary>
        public static void Terminate()
        {
            if (WebViewController.WebViews.Count > 0)
            {
                WebViewObject webView = WebViewController.WebViews.Pop();
                if (webView != null)
                {
                    // Destroys the whole GameObject created in StartWebView, not just the
                    // component.
                    GameObject.Destroy(webView.gameObject);
                }
            }
        }

        public static void SetUrl(string url)
        {
            if (WebViewController.CurrentWebView != null)
            {
                WebViewController.CurrentWebView.LoadURL(url);
            }
        }

        public static void SetVisible(bool visible)
        {
            if (WebViewController.CurrentWebView != null)
            {
                WebViewController.CurrentWebView.SetVisibility(visible);
            }
        }

        /// <summary>
        /// Default JavaScript message handler. Its body is empty, so every message is ignored.
        /// </summary>
        private static void CallFromJS(string _message)
        {
        }

    }
}
