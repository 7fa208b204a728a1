// Shared script of the academic pages (CAPMaster.master).

// Fits the shell's frame to the page it shows.
function ResizeIFrame() {
    if (window.frameElement != null && document.body != null)
        window.frameElement.style.height = (document.body.scrollHeight + 30) + 'px';
}

if (window.addEventListener) window.addEventListener('load', ResizeIFrame);

// The utility buttons under a report (General.AppendUtilityButtons): the report is the element that holds them.
function PrintReport(button) {
    var report = button.parentNode.parentNode;
    var w = window.open('', '_blank');
    w.document.write('<html><head><link rel="stylesheet" href="' + document.location.href.replace(/[^\/]*$/, '') + '../StyleSheet.css"/></head><body>' + report.innerHTML + '</body></html>');
    w.document.close();
    w.print();
}

function ExportReport(button) {
    var html = button.parentNode.parentNode.innerHTML.replace(/<div class="utilityButtons"[\s\S]*?<\/div>/, '');
    var link = document.createElement('a');
    link.href = 'data:application/vnd.ms-excel;charset=utf-8,' + encodeURIComponent('<html><body>' + html + '</body></html>');
    link.download = 'report.xls';
    document.body.appendChild(link);
    link.click();
    document.body.removeChild(link);
}

// Close with no script of its own: empties the report.
function CloseReport(button) {
    button.parentNode.parentNode.innerHTML = '';
    ResizeIFrame();
}

// A busy message in the element id while show is true.
function showProcessDialog(id, show) {
    var div = document.getElementById(id);
    if (div == null) return;
    div.innerHTML = show ? '<div class="style24">Please wait...</div>' : '';
}

// The header checkbox of the column col of the table checks or clears the column's row checkboxes.
function OnClickHeaderCheckBox(tableId, col, chk, unused) {
    var rows = document.getElementById(tableId).rows;
    for (var i = 1; i < rows.length; i++) {
        var box = rows[i].cells.length > col ? rows[i].cells[col].querySelector('input[type=checkbox]') : null;
        if (box != null && !box.disabled) box.checked = chk.checked;
    }
}

// The header checkbox is checked when every row checkbox of the column is.
function OnClickRowCheckBox(tableId, col, unused) {
    var rows = document.getElementById(tableId).rows;
    var all = true;
    for (var i = 1; i < rows.length; i++) {
        var box = rows[i].cells.length > col ? rows[i].cells[col].querySelector('input[type=checkbox]') : null;
        if (box != null && !box.checked) all = false;
    }
    var head = rows[0].cells[col].querySelector('input[type=checkbox]');
    if (head != null) head.checked = all;
}

// The text of the chosen option of a select ('' when there is none).
function _getComboText(select) {
    return select != null && select.selectedIndex >= 0 ? select.options[select.selectedIndex].text : '';
}

// The w.e.f. date of a timetable change: today (dd/MM/yyyy) when it lies within the semester from start to end
// (dd/MM/yyyy), else '01/01/1800', which the timetable pages take as "outside the semester".
function getWEF(start, end) {
    var toDate = function (text) {
        var p = String(text).split('/');
        return p.length == 3 ? new Date(p[2], p[1] - 1, p[0]) : null;
    };
    var now = new Date(), today = new Date(now.getFullYear(), now.getMonth(), now.getDate());
    var from = toDate(start), to = toDate(end);
    if (from == null || to == null || today < from || today > to) return '01/01/1800';
    var two = function (n) { return (n < 10 ? '0' : '') + n; };
    return two(today.getDate()) + '/' + two(today.getMonth() + 1) + '/' + today.getFullYear();
}

// Shows the element id as a modal jQuery UI dialog; the object returned shows it again (show) or closes it (hide).
function showModalPopup(id, title, width, height, top, resizable, draggable) {
    var dialog = $('#' + id).dialog({ modal: true, title: title, width: width, minHeight: height, resizable: resizable, draggable: draggable });
    return { show: function () { dialog.dialog('open'); }, hide: function () { dialog.dialog('close'); } };
}

// A modal popup around the element divId: params.title, width, height; its close image is imgFormClose.
function PopupModalandStayLoader(params, divId) {
    var div = document.getElementById(divId);
    var box = document.getElementById('divModalPopup');
    if (box == null) {
        box = document.createElement('div');
        box.id = 'divModalPopup';
        box.style.cssText = 'position:fixed;top:40px;left:50%;background:White;border:1px solid Gray;z-index:1000;overflow:auto';
        box.innerHTML = '<div class="reportHeading2WithBackground" style="padding:3px"><img id="imgFormClose" alt="Close" title="Close"'
            + ' style="float:right;cursor:pointer" src="data:image/svg+xml,%3Csvg xmlns=%27http://www.w3.org/2000/svg%27 width=%2712%27 height=%2712%27%3E'
            + '%3Cpath d=%27M1 1L11 11M11 1L1 11%27 stroke=%27black%27 stroke-width=%272%27/%3E%3C/svg%3E"/><span id="spnPopupTitle"></span></div>';
        document.body.appendChild(box);
        document.getElementById('imgFormClose').onclick = closeModalWindow;
    }
    document.getElementById('spnPopupTitle').innerHTML = params.title || '';
    box.style.width = (params.width || 500) + 'px';
    box.style.maxHeight = (params.height || 300) + 'px';
    box.style.marginLeft = -((params.width || 500) / 2) + 'px';
    box.appendChild(div);
    box.style.display = '';
}

function AddOnClickEvent(element, handler) {
    element.onclick = handler;
}

function closeModalWindow() {
    var box = document.getElementById('divModalPopup');
    if (box != null) box.style.display = 'none';
}

function PopupImageHide(divId) {
    closeModalWindow();
}

// The site's root (where this script's folder Scripts/ is).
var CAP_root = (function () {
    var scripts = document.getElementsByTagName('script');
    for (var i = 0; i < scripts.length; i++)
        if (/Scripts\/CAPMaster\.js$/.test(scripts[i].src)) return scripts[i].src.replace(/Scripts\/CAPMaster\.js$/, '');
    return '/';
})();

// Posts the JSON parameters to "<page>.aspx/<Method>" (from the site's root) and calls back with the text of its <string> answer.
function CallAjax(parameters, callback, url) {
    $.ajax({ type: 'POST', url: CAP_root + url, data: parameters, contentType: 'application/json; charset=utf-8', dataType: 'text',
        complete: function (xhr) { callback($($.parseXML(xhr.responseText)).find('string').text()); } });
}

// Calls back with the text that the url (from the page) answers.
function getData(url, callback) {
    $.get(url, function (data) { callback(data); }, 'text');
}

// Busy while a call runs.
function DocReady() {
    document.body.style.cursor = 'wait';
}

function DocLoaded() {
    document.body.style.cursor = '';
}
