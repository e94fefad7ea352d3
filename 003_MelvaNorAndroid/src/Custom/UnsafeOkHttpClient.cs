/*
 * Builds an OkHttpClient whose TLS sockets come from an SSLContext initialised with the default
 * key and trust managers, and which speaks only HTTP/1.1. Alongside it are an X509 trust manager
 * that forwards every client check, server check and issuer query to the platform's default trust
 * manager, and a hostname verifier that hands each check to HttpsURLConnection's default verifier.
 */
using Square.OkHttp;
using System.Collections.Generic;
using Java.Security;
using Javax.Net.Ssl;
using Java.Security.Cert;
using Android.Runtime;

namespace MelvaNor.Android.Custom
{
    public class UnsafeOkHttpClient
    {
        public static OkHttpClient GetUnsafeOkHttpClient()
        {
            SSLContext sslContext = SSLContext.GetInstance("SSL");
            // Null key and trust manager arrays make the context use the installed providers'
            // defaults.
            sslContext.Init(null, null, new SecureRandom());
            SSLSocketFactory sslSocketFactory = sslContext.SocketFactory;

            OkHttpClient okHttpClient = new OkHttpClient();

            okHttpClient.SetSslSocketFactory(sslSocketFactory);

            // With HTTP/1.1 as the only listed protocol, the client cannot negotiate HTTP/2.
            List<Protocol> protocols = new List<Protocol>();
            protocols.Add(Protocol.Http11);
            okHttpClient.SetProtocols(protocols);

            return okHttpClient;
        }
    }

    public class NotActuallyTrustManager : Java.Lang.Object, IX509TrustManager
    {
        /// <summary>
        /// Created once per instance, and every method below forwards to it.
        /// </summary>
        private readonly IX509TrustManager _platformTrustManager = CreatePlatformTrustManager();

        private static IX509TrustManager CreatePlatformTrustManager()
        {
            TrustManagerFactory factory = TrustManagerFactory.GetInstance(TrustManagerFactory.DefaultAlgorithm);
            // A null KeyStore makes the factory load the system's default trusted certificates;
            // the first manager it returns is cast to the X509 interface.
            factory.Init((KeyStore)null);
            return factory.GetTrustManagers()[0].JavaCast<IX509TrustManager>();
        }

        public void CheckClientTrusted(X509Certificate[] chain, string authType)
        {
            _platformTrustManager.CheckClientTrusted(chain, authType);
        }

        public void CheckServerTrusted(X509Certificate[] chain, string authType)
        {
            _platformTrustManager.CheckServerTrusted(chain, authType);
        }

        public X509Certificate[] GetAcceptedIssuers()
        {
            return _platformTrustManager.GetAcceptedIssuers();
        }
    }

    public class VerifyAllTrueHostnameVerifier : Java.Lang.Object, IHostnameVerifier
    {
        public bool Verify(string hostname, ISSLSession session)
        {
            return HttpsURLConnection.DefaultHostnameVerifier.Verify(hostname, session);
        }
    }
}
