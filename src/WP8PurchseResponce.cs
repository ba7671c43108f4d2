/// <summary>
/// Holds a purchase result: the constructor stores the given string as the receipt when the code is
/// OK and as the error otherwise, so the other field stays null.
/// </summary>
public class WP8PurchseResponce {
    WP8PurchaseCodes _code;
    string _error;
    string _receipt;

    public string productId;

    public WP8PurchseResponce(WP8PurchaseCodes c, string val) {
   
        _code = c;

        if (IsSuccses) {
            _receipt = val;
        } else {
            _error = val;
        }
    }

    #region public properties

    public bool IsSuccses {
        get {
            if (_code == WP8PurchaseCodes.OK) {
                return true;
            }
            return false;
        }
    }

    public string receipt {
        get {
            return _receipt;
        }
    }

    public string error {
        get {
            return _error;
        }
    }

    #endregion

}
