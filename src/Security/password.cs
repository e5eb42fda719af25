/*
 * Reversibly encrypts a password to Base64 text and decrypts it back, using Triple DES keyed by
 * the MD5 hash of the string from getlicensekey. createpassword and decodepassword build identical
 * cipher settings, so text from one is accepted by the other only while the key string, ECB mode
 * and PKCS7 padding stay the same in both. Each returns 0 on success, or -1 with its out string
 * left empty after logging an exception raised in its try block.
 */
using System;
using System.Text;
using System.Security.Cryptography;


namespace Fendetec.Security
{
    public class password
    {
        public password()
        {
        }

        public int createpassword(string str_password, out string str_encpassword)
        {
            str_encpassword = "";

            int returnvalue = -1;

            string Des3key = "";

            TripleDESCryptoServiceProvider tripleDESServiceProvider_ = null;

            MD5CryptoServiceProvider hashMD5Provider_ = null;
            try
            {

                Des3key = getlicensekey();

              

                byte[] tdesKeyValue;

                System.Text.UTF8Encoding utf8Convert = new System.Text.UTF8Encoding();

                hashMD5Provider_ = new MD5CryptoServiceProvider();

                // MD5 yields 16 bytes, a length TripleDES accepts as a key, so a key string of any
                // length maps to a usable key.
                byte[] tdesKey = hashMD5Provider_.ComputeHash(utf8Convert.GetBytes(Des3key));

                tripleDESServiceProvider_ = new TripleDESCryptoServiceProvider();

                tripleDESServiceProvider_.Key = tdesKey;

                // ECB needs no IV, so the ciphertext alone is stored, and equal passwords give
                // equal output.
                tripleDESServiceProvider_.Mode = CipherMode.ECB;

                tripleDESServiceProvider_.Padding = PaddingMode.PKCS7;

                byte[] toEncryptArray = utf8Convert.GetBytes(str_password);

                // PKCS7 pads to whole 8-byte blocks: a 5-byte UTF-8 password gives 8 bytes of
                // ciphertext, an 8-byte one gives 16, and 8 bytes become 12 Base64 characters.
                tdesKeyValue = tripleDESServiceProvider_.CreateEncryptor().TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

                str_encpassword = Convert.ToBase64String(tdesKeyValue);

                returnvalue = 0;

                

            }
            catch (Exception ex)
            {
                Fendetec.Util.errorlogger.logerror(ex);

            }
            finally
            {

                tripleDESServiceProvider_.Clear();

                hashMD5Provider_.Clear();

            }

            return returnvalue;
 
        }

        public string getlicensekey()
        {
            return "ENCRYPTION_KEY_PLACEHOLDER";
        }

        public int decodepassword(string str_encpassword, out string str_userpassword)
        {

            str_userpassword = "";

            int returnvalue = -1;

            string Des3key = "";

            TripleDESCryptoServiceProvider tripleDESServiceProvider_ = null;

            MD5CryptoServiceProvider hashMD5Provider_ = null;
            try
            {

                Des3key = getlicensekey();



                byte[] tdesKeyValue;

                System.Text.UTF8Encoding utf8Convert = new System.Text.UTF8Encoding();

                hashMD5Provider_ = new MD5CryptoServiceProvider();

                byte[] tdesKey = hashMD5Provider_.ComputeHash(utf8Convert.GetBytes(Des3key));

                tripleDESServiceProvider_ = new TripleDESCryptoServiceProvider();

                tripleDESServiceProvider_.Key = tdesKey;

                tripleDESServiceProvider_.Mode = CipherMode.ECB;

                tripleDESServiceProvider_.Padding = PaddingMode.PKCS7;

                // Input that is not valid Base64 throws here and ends in the -1 path.
                byte[] toEncryptArray = Convert.FromBase64String(str_encpassword);

                // Data made under a different key, or altered, usually fails the padding check and
                // throws, so the result is again -1.
                tdesKeyValue = tripleDESServiceProvider_.CreateDecryptor().TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

                str_userpassword = utf8Convert.GetString(tdesKeyValue);

                returnvalue = 0;



            }
            catch (Exception ex)
            {
                Fendetec.Util.errorlogger.logerror(ex);

            }
            finally
            {

                tripleDESServiceProvider_.Clear();

                hashMD5Provider_.Clear();

            }

            return returnvalue;
 
        }
    }
}
